/*
 * Acts as the single entry point for logging. Each Log overload wraps its arguments and caller
 * details in a LogEventArgs and raises MessageLogged on the shared instance, plus FatalErrorLogged
 * when the level is Fatal. FileLogger listens to MessageLogged to write files, while other
 * subscribers can react to FatalErrorLogged. A static flag drops all logging while fatal handlers
 * run, so a handler that logs cannot re-enter. The instance methods offer ILogger-style calls that
 * forward to the static overloads with a Type as source.
 */
using System;
using System.Runtime.CompilerServices;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.LoggingLib
{
    /// <summary>
    /// This class provides the kind of message logger. 
    /// </summary>
    public class MessageLogger : ILogger
    {
        #region Private Fields

        /// <summary>
        /// Backs the instance of MessageLogger.
        /// </summary>
        private static MessageLogger m_instance;

        /// <summary>
        /// Guards the creation of the instance.
        /// </summary>
        private static readonly object m_instanceLock = new object();

        /// <summary>
        /// Backs the flag indicating whether a fatal error has occurred.
        /// </summary>
        private static bool m_loggingFatalError;

        #endregion Private Fields

        #region Events

        /// <summary>
        /// Referred to with the event FatalErrorLogged.
        /// </summary>
        public event EventHandler<LogEventArgs> FatalErrorLogged;

        /// <summary>
        /// Referred to with the event MessageLogged.
        /// </summary>
        public event EventHandler<LogEventArgs> MessageLogged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Gets the single instance of MessageLogger. 
        /// </summary>
        public static MessageLogger Instance { get { lock (m_instanceLock) return m_instance ?? (m_instance = new MessageLogger()); } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>Logs the specified message.</summary>
        /// <param name="level">  Specifies the log level.</param>
        /// <param name="source"> Specifies the source of the message.</param>
        /// <param name="message">Specifies the message to log.</param>
        /// <param name="exception">Specifies the exception do log on occasion</param>
        /// <param name="memberName">passed by CallerMemberNameAttribute</param>
        /// <param name="sourceFilePath">passed by CallerFilePathAttribute</param>
        /// <param name="sourceLineNumber">passed by CallerLineNumberAttribute</param>
        public static void Log(LevelEnum level, object source, string message, Exception exception = null, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Caller member, file and line are filled in by the compiler at the call site unless
            // passed explicitly.
            Instance.RaiseEvents(source, new LogEventArgs(level, source, message, exception, memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Specifies the information to record an error code to log.
        /// </summary>
        /// <param name="level">Specifies the <see cref="LevelEnum"/>.</param>
        /// <param name="source">Specifies the source object to initiate the logging.</param>
        /// <param name="exception">Specifies the <see cref="Exception"/> object on logging.</param>
        /// <param name="memberName">method is call in.</param>
        /// <param name="sourceFilePath">log calling source file path</param>
        /// <param name="sourceLineNumber">line number</param>
        public static void Log(LevelEnum level, object source, Exception exception, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Pass "AggregateException.InnerException.Message" to prompt UI window Message area.
            Instance.RaiseEvents(source, new LogEventArgs(level, source, (exception as AggregateException)?.InnerException?.Message ?? exception?.Message,
                exception, memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Specifies the information to record an error code to log.
        /// </summary>
        /// <param name="source">Specifies the source object to initiate the logging.</param>
        /// <param name="error">Specifies the <see cref="ErrorEnum"/> to be logged.</param>
        /// <param name="exception">Specifies the <see cref="Exception"/> object on logging.</param>        
        /// <param name="memberName">method is call in.</param>
        /// <param name="sourceFilePath">log calling source file path</param>
        /// <param name="sourceLineNumber">line number</param>
        public static void Log(object source, ErrorEnum error, Exception exception = null, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // No message is passed, so the file text comes from ErrorCodeMessage, e.g. "Unknown
            // error Im01." when no translator is set.
            Instance.RaiseEvents(source, new LogEventArgs(source, error, null, exception, memberName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Specifies the information to record an error code to log.
        /// </summary>
        /// <param name="source">Specifies the source object to initiate the logging.</param>
        /// <param name="error">Specifies the <see cref="ErrorEnum"/> to be logged.</param>
        /// <param name="message">Specifies the log message string.</param>
        /// <param name="exception">Specifies the <see cref="Exception"/> object on logging.</param>        
        /// <param name="memberName">method is call in.</param>
        /// <param name="sourceFilePath">log calling source file path</param>
        /// <param name="sourceLineNumber">line number</param>
        public static void Log(object source, ErrorEnum error, string message, Exception exception = null, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // When message is empty or whitespace, HasMessage is false and the file text again
            // falls back to ErrorCodeMessage.
            Instance.RaiseEvents(source, new LogEventArgs(source, error, message, exception, memberName, sourceFilePath, sourceLineNumber));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Raises the event <see cref="MessageLogged"/> and the event <see cref="FatalErrorLogged"/> for <see cref="LevelEnum.Fatal"/>. 
        /// </summary>
        /// <param name="sender">Specify the event sender.</param>
        /// <param name="args">Specify the event parameter.</param>
        private void RaiseEvents(object sender, LogEventArgs args)
        {
            // While FatalErrorLogged handlers run, every log call from any thread is dropped
            // without raising either event.
            if (m_loggingFatalError)
            {
                return;
            }

            // MessageLogged is raised first, so the fatal entry is already queued for the file
            // before the fatal handlers run.
            MessageLogged?.Invoke(sender, args);

            if (LevelEnum.Fatal == args.Level)
            {
                // The flag is held only around the handler call; once the handlers return, logging
                // resumes.
                m_loggingFatalError = true;
                try
                {
                    FatalErrorLogged?.Invoke(sender, args);
                }
                finally
                {
                    m_loggingFatalError = false;
                }
            }
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Logs the error from fatal exception.
        /// </summary>
        /// <param name="source">Specifies the error source.</param>
        /// <param name="message">Specifies the error description.</param>
        /// <param name="exception">Specifies the exception.</param>
        public void LogFatalError(Type source, string message, Exception exception)
        {
            // The caller attributes fill in at this line, so entries from these wrapper methods
            // record LogFatalError, this file and this line as the caller rather than the original
            // call site.
            Log(LevelEnum.Fatal, source, message, exception);
        }

        /// <summary>
        /// Logs the error from Error exception.
        /// </summary>
        /// <param name="source">Specifies the error source.</param>
        /// <param name="message">Specifies the error description.</param>
        /// <param name="exception">Specifies the exception.</param>
        public void LogError(Type source, string message, Exception exception = null)
        {
            // A null exception leaves only the message, followed by the caller details that
            // FileLogger appends.
            Log(LevelEnum.Error, source, message, exception);
        }

        /// <summary>
        /// Logs the warnings.
        /// </summary>
        /// <param name="source">Specifies the warning source.</param>
        /// <param name="message">Specifies the warning description.</param>
        public void LogWarning(Type source, string message, Exception exception = null)
        {
            // Warnings reach the file only at Medium or Heavy threshold; at Normal they are still
            // raised as events but dropped by FileLogger.
            Log(LevelEnum.Warn, source, message, exception);
        }

        /// <summary>
        /// Logs the information.
        /// </summary>
        /// <param name="source">Specifies the information source.</param>
        /// <param name="message">Specifies the information description.</param>
        public void LogInfo(Type source, string message, Exception exception = null)
        {
            // Info entries likewise need a Medium or Heavy threshold to be written to the file.
            Log(LevelEnum.Info, source, message, exception);
        }
        #endregion Public Methods
    }
}
