/*
 * Appends one line per entry at or above its level to a log file: time, level, source type,
 * message and the caller's member, file and line, followed by the exception if there is one.
 * The file is opened on the first entry and closed by ShutdownAsync.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Extensions;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.Common.Logging
{
    public class LogFileWriter : LogWriter
    {
        private readonly object m_lock = new object();
        private StreamWriter m_writer;

        private LogFileWriter(string filePath, LogLevel level)
        {
            FilePath = filePath;
            Level = level;
        }

        public string FilePath { get; }

        public LogLevel Level { get; set; }

        public static LogFileWriter Create(string directory, string fileName, LogLevel level)
        {
            Directory.CreateDirectory(directory);
            return new LogFileWriter(Path.Combine(directory, fileName), level);
        }

        public override void Write(ILogEventArgs args)
        {
            if (args.Level < Level)
            {
                return;
            }

            var line = $"{args.Timestamp:yyyy-MM-dd HH:mm:ss.fff} {args.Level.ToLogString(),-5} {args.SourceType} - {args.Message}"
                + $" | {args.MemberName} in {args.SourceFilePath} at line {args.SourceLineNumber}";
            if (args.Exception != null)
            {
                line += Environment.NewLine + args.Exception;
            }

            lock (m_lock)
            {
                m_writer ??= new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    { AutoFlush = true };
                m_writer.WriteLine(line);
            }
        }

        public override Task ShutdownAsync()
        {
            lock (m_lock)
            {
                m_writer?.Dispose();
                m_writer = null;
            }

            return Task.CompletedTask;
        }
    }
}
