/*
 * Contract for writing messages at four severity levels, each tagged with a source type.
 */
using System;

namespace DRATELIO.SybeNo.Interface
{
    public interface ILogger
    {
        /// <summary>
        /// The exception argument is optional and defaults to null.
        /// </summary>
        void LogFatalError(Type source, string message, Exception exception = null);
        void LogError(Type source, string message, Exception exception = null);
        void LogWarning(Type source, string message, Exception exception = null);
        void LogInfo(Type source, string message, Exception exception = null);
    }
}
