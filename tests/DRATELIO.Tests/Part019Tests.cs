/*
 * Checks the file logger end to end. It sets a Medium threshold and a unique file name, then logs
 * one entry at each of five levels through both the static and the instance entry points. It then
 * polls the log file until the last entry appears and asserts which lines were written. The
 * threshold and Config are set before any logging, and Shutdown runs only after the read.
 */
using System;
using System.IO;
using System.Threading;
using DRATELIO.LoggingLib;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part019Tests
    {
        [Fact]
        public void FileLoggerWritesEntriesAtOrAboveThreshold()
        {
            // DirectoryNames.Dratelio takes an absolute folder from this variable, so the log goes
            // under the temp folder instead of ProgramData.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRATELIO_DATA_DIR")))
                Environment.SetEnvironmentVariable("DRATELIO_DATA_DIR", Path.Combine(Path.GetTempPath(), "DRATELIO.Tests"));
            // A fresh GUID name keeps entries from earlier runs in the same folder out of the text
            // that is checked.
            var name = $"Part019_{Guid.NewGuid():N}.log";
            FileLogger.ThresholdLevel = ThresholdLevelEnum.Medium;
            FileLogger.Config(name);

            MessageLogger.Log(LevelEnum.Debug, this, "debug entry");
            MessageLogger.Instance.LogInfo(GetType(), "info entry");
            MessageLogger.Instance.LogWarning(GetType(), "warning entry");
            MessageLogger.Log(this, ErrorEnum.FS01, "copy failed");
            MessageLogger.Instance.LogError(GetType(), "error entry");

            var file = Path.Combine(Environment.GetEnvironmentVariable("DRATELIO_DATA_DIR"), "Log", name);
            var text = "";
            // The loop does not assume the entries are on disk right after the calls. It retries
            // up to 200 times at 25 ms, about five seconds in all, and stops as soon as the last
            // logged entry is seen.
            for (var i = 0; i < 200 && !text.Contains("error entry"); i++)
            {
                Thread.Sleep(25);
                // FileShare.ReadWrite lets this open succeed even if the logger still has the file
                // open for writing.
                using var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                text = reader.ReadToEnd();
            }
            FileLogger.Shutdown();

            Assert.Contains("INFO  DRATELIO.Tests.Part019Tests - info entry", text);
            Assert.Contains("WARN  DRATELIO.Tests.Part019Tests - warning entry", text);
            Assert.Contains("ERROR DRATELIO.Tests.Part019Tests - FS01: copy failed", text);
            Assert.Contains("ERROR DRATELIO.Tests.Part019Tests - error entry", text);
            // Debug is below the Medium threshold, so its entry is expected to be dropped while
            // Info and every higher level appear.
            Assert.DoesNotContain("debug entry", text);
        }
    }
}
