/*
 * Checks that a file writer added to the shared message logger keeps Info and higher entries and
 * drops Debug ones. The writers are shut down and awaited before the file is read, so every entry
 * is in it when the assertions run. Each expected line has the level padded to five characters,
 * the caller's full type name, a dash and the message, with the error code in front where one is
 * given.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using Xunit;

namespace DRATELIO.Tests
{
    /// <summary>
    /// Tests in this collection never run in parallel with each other, because the logger instance
    /// is shared by the whole process.
    /// </summary>
    [Collection(nameof(MessageLogger))]
    public class CommonLoggingTests
    {
        [Fact]
        public async Task LogFileWriterWritesEntriesAtOrAboveItsLevel()
        {
            var dir = Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"));
            var writer = LogFileWriter.Create(dir, "Module.log", LogLevel.Info);
            MessageLogger.Instance.AddWriter(writer);

            MessageLogger.Log(LogLevel.Debug, GetType(), "debug entry");
            MessageLogger.Log(LogLevel.Info, GetType(), "info entry");
            MessageLogger.Instance.LogWarning(GetType(), "warning entry");
            MessageLogger.Log(this, ErrorEnum.FS01, "copy failed", new IOException("disk full"));
            MessageLogger.Log(LogLevel.Fatal, this, new InvalidOperationException("fatal entry"));
            await MessageLogger.Instance.ShutdownWritersAsync();

            var text = File.ReadAllText(Path.Combine(dir, "Module.log"));
            Assert.Contains("INFO  DRATELIO.Tests.CommonLoggingTests - info entry", text);
            Assert.Contains("WARN  DRATELIO.Tests.CommonLoggingTests - warning entry", text);
            Assert.Contains("ERROR DRATELIO.Tests.CommonLoggingTests - FS01: copy failed", text);
            Assert.Contains("System.IO.IOException: disk full", text);
            Assert.Contains("FATAL DRATELIO.Tests.CommonLoggingTests - fatal entry", text);
            Assert.DoesNotContain("debug entry", text);
        }
    }
}
