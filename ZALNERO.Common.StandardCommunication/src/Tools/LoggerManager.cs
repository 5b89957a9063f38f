/*
 * Creates loggers for the traffic of a command channel.
 */
using System;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    public static class LoggerManager
    {
        /// <summary>
        /// A logger that writes every command sent and every event received on the channel to the
        /// trace output under name, except the events listed as ignored (frequent events such as
        /// room-noise readings would flood it). It writes nothing until EnableLogging is set.
        /// </summary>
        public static TraceLogger CreateTraceLogger(string name, ICommunicationTrace channel, params Enum[] ignoredEvents)
        {
            return new TraceLogger(name, channel, ignoredEvents);
        }
    }
}
