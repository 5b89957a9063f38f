/*
 * Carries one log entry from MessageLogger to its event handlers: level, source, message, error
 * code, exception, caller details and the time it was created. One constructor takes any level;
 * the other fixes the level to Error and records an error code. Read-only properties derive
 * display text from these fields. ErrorCodeMessage turns the code into text through the static
 * Translator, AnyMessage picks the best available text, and CallerAttributesInfo formats the
 * caller details. SourceType yields the type used to choose a logger, whether the source was a
 * Type or an object.
 */
using System;
using System.Globalization;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.LoggingLib
{
    /// <summary>
    /// This class provides the log event information including log properties.
    /// </summary>
    public class LogEventArgs
    {
        #region Public Fields

        /// <summary>
        /// Backs the flag of true to logging after backuping and verifying finished successfully.
        /// </summary>
        public readonly bool Buffering;

        /// <summary>
        /// Backs the <see cref="ErrorEnum"/>.
        /// </summary>
        public readonly ErrorEnum ErrorCode;

        /// <summary>
        /// Backs the instance of <see cref="Exception"/>.
        /// </summary>
        public readonly Exception Exception;

        /// <summary>
        /// Backs the <see cref="LevelEnum"/>.
        /// </summary>
        public readonly LevelEnum Level;

        /// <summary>
        /// Backs the message string itself.
        /// </summary>
        public readonly string Message = string.Empty;

        /// <summary>
        /// Backs the sender of the event.
        /// </summary>
        public readonly object Source;

        /// <summary>
        /// Backs the date and time of the event.
        /// </summary>
        public readonly DateTimeOffset Timestamp = DateTimeOffset.Now;

        /// <summary>
        /// Backs the error word.
        /// </summary>
        private const string Error = "Error";

        /// <summary>
        /// Backs an error message for an error code that does not exist in <see cref="ErrorEnum"/>. 
        /// </summary>
        private const string UnknownError = "Unknown error";

        #endregion Public Fields

        #region Internal Constructors

        /// <summary>
        /// For a log message.
        /// </summary>
        /// <param name="level">Specifies the <see cref="LevelEnum"/>.</param>
        /// <param name="source">Specifies the source object to initiate the logging.</param>
        /// <param name="message">Specifies the log message string.</param>
        /// <param name="exception">Specifies the <see cref="Exception"/> object that occurs the error.</param>
        /// <param name="memberName">method is call in.</param>
        /// <param name="sourceFilePath">log calling source file path</param>
        /// <param name="sourceLineNumber">line number</param>
        /// <param name="buffering">Set true to logging after backuping and verifying finished successfully, default is false</param>
        internal LogEventArgs(LevelEnum level, object source, string message, Exception exception, string memberName = "", string sourceFilePath = "",
            int sourceLineNumber = 0, bool buffering = false)
        {
            // Message may be null here, e.g. from the exception-only Log overload with a null
            // exception; the Has properties treat null and whitespace alike.
            Level = level;
            Source = source;
            Message = message;
            Exception = exception;
            Buffering = buffering;

            MemberName = memberName;
            SourceFilePath = sourceFilePath;
            SourceLineNumber = sourceLineNumber;
        }

        /// <summary>
        /// For an error log.
        /// </summary>
        /// <param name="source">Specifies the source object to initiate the logging.</param>
        /// <param name="error">Specifies the <see cref="ErrorEnum"/> to be logged.</param>
        /// <param name="message">Specifies the log message string.</param>
        /// <param name="exception">Specifies the <see cref="Exception"/> object that occurs the error.</param>        
        /// <param name="memberName">method is call in.</param>
        /// <param name="sourceFilePath">log calling source file path</param>
        /// <param name="sourceLineNumber">line number</param>
        /// <param name="buffering">Set true to logging after backuping and verifying finished successfully, default is false</param>
        internal LogEventArgs(object source, ErrorEnum error, string message, Exception exception, string memberName = "", string sourceFilePath = "",
            int sourceLineNumber = 0, bool buffering = false)
        {
            // An entry built here is always at Error level, whatever the error code.
            Level = LevelEnum.Error;
            Source = source;
            ErrorCode = error;
            Message = message;
            Exception = exception;
            Buffering = buffering;

            MemberName = memberName;
            SourceFilePath = sourceFilePath;
            SourceLineNumber = sourceLineNumber;
        }

        #endregion Internal Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the to provide translations of error code once and for all.
        /// </summary>
        public static IErrorTranslator<ErrorEnum> Translator { get; set; }

        /// <summary>
        /// Gets the log message details. the priority of returned message is <see cref="ErrorCode"/> > <see cref="Message"/> > <see cref="Exception"/>
        /// <see cref="Exception" >Message</see>
        /// </summary>
        public string AnyMessage
        {
            get
            {
                // Order of preference: translated error code text, then the message, then the
                // exception's message, which is null when there is no exception.
                if (ErrorEnum.Undefined != ErrorCode)
                {
                    return ErrorCodeMessage;
                }

                return HasMessage ? Message : Exception?.Message;
            }
        }

        /// <summary>
        /// Gets the message corresponding to the <see cref="ErrorCode"/>.
        /// </summary>
        public string ErrorCodeMessage
        {
            get
            {
                // With no error code this falls back to the raw message.
                if (ErrorEnum.Undefined == ErrorCode)
                {
                    return Message;
                }

                // Translator is static and shared by every entry; when it is null or returns null
                // or empty text, the unknown form is used. Example: code FS01 with no translator
                // gives "Unknown error FS01.", and a translation "Disk full" gives "Error FS01:
                // Disk full".
                var msg = Translator?.GetErrorCodeMessage(ErrorCode);
                return string.IsNullOrEmpty(msg)
                    ? string.Format(CultureInfo.CurrentCulture, "{0} {1}.", UnknownError, ErrorCode)
                    : string.Format(CultureInfo.CurrentCulture, "{0} {1}: {2}", Error, ErrorCode, msg);
            }
        }

        /// <summary>
        /// Gets a value indicated whether there is an error code message.
        /// </summary>
        public bool HasErrorCodeMessage
        {
            get
            {
                // When an error code is set this is always true, because both formats produce
                // text; otherwise it depends on Message.
                return string.IsNullOrWhiteSpace(ErrorCodeMessage) == false;
            }
        }

        /// <summary>
        /// Gets a value indicated whether there is an exception message.
        /// </summary>
        public bool HasExceptionMessage
        {
            get
            {
                // True only when an exception exists and its message has non-whitespace text.
                return string.IsNullOrWhiteSpace(Exception?.Message) == false;
            }
        }

        /// <summary>
        /// Gets a value indicated whether there is an exception stack trace.
        /// </summary>
        public bool HasExceptionStackTrace
        {
            get
            {
                // An exception that was created but never thrown has a null StackTrace, so this is
                // false for it and FileLogger then appends the caller details.
                return Exception?.StackTrace != null;
            }
        }

        /// <summary>
        /// Gets a value indicated whether there is a log message.
        /// </summary>
        public bool HasMessage => string.IsNullOrWhiteSpace(Message) == false;

        /// <summary>
        /// Gets or sets the source member name. 
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Gets or sets the source file path.
        /// </summary>
        public string SourceFilePath { get; set; }

        /// <summary>
        /// Gets or sets the source line number.
        /// </summary>
        public int SourceLineNumber { get; set; }
        #endregion Public Properties

        /// <summary>
        /// the additional caller attribute information in the message append to display
        /// with log message from caller
        /// </summary>
        public string CallerAttributesInfo => $"{Level} logged from method {MemberName} in file {SourceFilePath} at line {SourceLineNumber}.";

        /// <summary>
        /// Gets the instance of the type of the <see cref="Source"/>. 
        /// </summary>
        public Type SourceType
        {
            get
            {
                // A null source gives a null type.
                if (Source == null)
                {
                    return null;
                }

                // The instance methods of MessageLogger pass a Type, which is used as is; any
                // other object gives its runtime type, so loggers are keyed by class either way.
                return Source is Type ? Source as Type : Source.GetType();
            }
        }
    }
}
