/*
 * Logger that hands every entry to its writers and then raises MessageLogged. Writers are added
 * with AddWriter; SetLevel changes the level of its log files; ShutdownWritersAsync takes them all
 * off and lets each one close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.Common.Logging
{
    public class ObservableLogger : Logger
    {
        private readonly List<LogWriter> m_writers = new List<LogWriter>();

        public event EventHandler<ILogEventArgs> MessageLogged;

        public void AddWriter(LogWriter writer)
        {
            lock (m_writers)
            {
                m_writers.Add(writer);
            }
        }

        /// <summary>
        /// Lets each log file writer write the entries at or above the level from now on.
        /// </summary>
        public void SetLevel(LogLevel level)
        {
            lock (m_writers)
            {
                foreach (var writer in m_writers.OfType<LogFileWriter>())
                {
                    writer.Level = level;
                }
            }
        }

        public Task ShutdownWritersAsync()
        {
            LogWriter[] writers;
            lock (m_writers)
            {
                writers = m_writers.ToArray();
                m_writers.Clear();
            }

            return Task.WhenAll(writers.Select(writer => writer.ShutdownAsync()));
        }

        protected override void LogInternal(object source, ILogEventArgs args)
        {
            LogWriter[] writers;
            lock (m_writers)
            {
                writers = m_writers.ToArray();
            }

            foreach (var writer in writers)
            {
                writer.Write(args);
            }

            MessageLogged?.Invoke(source, args);
        }
    }
}
