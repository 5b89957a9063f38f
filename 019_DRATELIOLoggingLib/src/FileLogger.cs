/*
 * Writes log entries to a file on a background loop. The static constructor subscribes to
 * MessageLogger's MessageLogged event, stamps each entry with the caller's thread label and queues
 * it. An async loop then drains the queue, filters each entry by ThresholdLevel and hands its text
 * to a cached log4net logger per source type. Config must be called to pick a numbered file name
 * in the common program-data Log folder, delete any existing file of that name and attach a
 * size-rolling appender, and Shutdown stops the loop and closes that appender. The queue, the
 * logger cache and the appender are static and shared by the whole process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.LoggingLib
{
    /*******************************************************************
     * Message to file Logger
     * - creates log files in directory %ProgramData%\DRATELIO\Log.
     *******************************************************************
     */
    /// <summary>
    /// This class provides the log file writer how log file messages are generated. 
    /// </summary>
    public static class FileLogger
    {
        #region Field Definitions

        /******************************************************************************
         * member field for the format string
         ******************************************************************************
         */
        private const string LogFormatPattern =
            "%date{yyyy-MM-dd HH:mm:ss} %8timestamp [%16.16property{ThreadId}] %-5level %logger - %message%newline";

        /// <summary>
        /// Set only by Config and closed by Shutdown; a Shutdown before Config finds it null and
        /// closes nothing.
        /// </summary>
        private static IAppender m_appender;

        /// <summary>
        /// Created once in the static constructor and never renewed, so once Shutdown has cancelled
        /// it the background loop cannot be started again.
        /// </summary>
        private static readonly CancellationTokenSource CancellationTokenSource;

        /// <summary>
        /// Set by the background loop when it exits, so Shutdown can wait for queued entries.
        /// </summary>
        private static readonly ManualResetEventSlim LoggingStopped = new ManualResetEventSlim(false);

        /******************************************************************************
         * member fields for the ILog dictionary
         ******************************************************************************
         */
        private static readonly Dictionary<Type, ILog> Loggers;

        /******************************************************************************
         * member fields for the LoggingQueue table
         * the item1 is the current error message, 
         * the item2 is the current thread id
         ******************************************************************************
         */
        private static readonly ConcurrentQueue<Tuple<LogEventArgs, string>> LoggingQueue;

        /******************************************************************************
         * member field for the Log4Net pattern layout log format
         ******************************************************************************
         */
        private static readonly PatternLayout PatternLayout;

        #endregion Field Definitions

        #region Constructors

        /// <summary>
        /// Initializes all private fields.
        /// </summary>
        static FileLogger()
        {
            CancellationTokenSource = new CancellationTokenSource();

            Loggers = new Dictionary<Type, ILog>();
            LoggingQueue = new ConcurrentQueue<Tuple<LogEventArgs, string>>();
            PatternLayout = new DynamicPatternLayout(LogFormatPattern);

            // Normal by default, so until a caller raises it only Error and Fatal entries reach
            // the file (see GetLevel).
            ThresholdLevel = ThresholdLevelEnum.Normal;
            // The call returns at its first await, and the loop then keeps running in the
            // background for the life of the process.
            ProcessLoggingAsync(CancellationTokenSource.Token);

            // The thread label is taken here, on the logging caller's thread, because the loop
            // that writes the entry runs elsewhere. Only messages raised after FileLogger is first
            // touched are captured, since the subscription happens in the static constructor.
            MessageLogger.Instance.MessageLogged += (s, e) => { LoggingQueue.Enqueue(new Tuple<LogEventArgs, string>(e, GetCurrentThreadId())); };
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the threshold level for logging outputs.
        /// </summary>
        /// <value>Normal, Medium or Heavy</value>
        ///
        public static ThresholdLevelEnum ThresholdLevel { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Configures the file appender.
        /// </summary>
        /// <param name="logFileName">Specifies the log file name.</param>
        /// <param name="maxLogFiles">Specifies the maximum number log files to be written.</param>
        /// <exception cref="IOException">thrown if exceeded the max counter for deleting existing log file.</exception>
        /// 
        public static void Config(string logFileName, int maxLogFiles = 0)
        {
            // Applies any log4net settings from the application configuration file before the
            // appender built below is added.
            XmlConfigurator.Configure(); // config log4net.

            // The layout must be activated before the appender uses it to format entries.
            PatternLayout.ActivateOptions();

            // Create directory for log file
            var logDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                DirectoryNames.Dratelio,
                DirectoryNames.Log);
            // CreateDirectory also builds missing parent folders, so a missing Dratelio folder is
            // created along with Log.
            CreateDir(logDir);

            // Get start number of existing log file
            var startNo = 0;
            // With maxLogFiles of 0 or less, startNo stays 0 and the plain unnumbered file name is
            // used.
            if (0 < maxLogFiles)
            {
                // Example: maxLogFiles 3 with App1.log and App2.log present returns 3, so App3.log
                // is used; if App1 to App3 all exist, the result is 4.
                startNo = GetCountExistingLogFiles(logDir + Path.DirectorySeparatorChar + logFileName, maxLogFiles);
                if (startNo > maxLogFiles)
                {
                    // When every slot from 1 to maxLogFiles is taken, the slot whose file was
                    // written least recently is reused instead.
                    startNo = GetNumberOldestLogFile(logDir + Path.DirectorySeparatorChar + logFileName, maxLogFiles);
                }
            }

            // Check exist log files such as conform '<logFileName><startNo>extension'

            var deletionCounter = 0;
            string fileName;
            bool isHappenedSysExcept;
            // if conform to exist log files, try deletion 
            do
            {
                isHappenedSysExcept = false;
                // Each failed deletion moves on to the next number, e.g. startNo 3 then 4, so the
                // new file never takes the name of a file another process holds.
                fileName = GenerateLogFileName(logDir + Path.DirectorySeparatorChar + logFileName, startNo + deletionCounter);
                if (File.Exists(fileName))
                {
                    try
                    {
                        // Deleting the chosen file makes each run start a fresh file, even though
                        // the appender is set to append.
                        File.Delete(fileName);
                    }
                    catch (SystemException)
                    {
                        // The file may be in use by another process or not accessible.
                        isHappenedSysExcept = true;

                        // And appending a number to file current name to be sure unique for new log file. 
                        deletionCounter++;
                        // After the eleventh failed deletion the exception is rethrown to the
                        // caller of Config.
                        if (10 < deletionCounter)
                        {
                            throw;
                        }
                    }
                }
            } while (isHappenedSysExcept);

            // Level.All lets every entry through the appender, because filtering by ThresholdLevel
            // already happens in GetLevel before writing.
            m_appender = GetFileAppender(fileName, Level.All, true);
            // Attaches the appender to the root logger, so the per-type loggers created in
            // WriteLogFile write through it.
            BasicConfigurator.Configure(m_appender);
        }

        /// <summary>
        /// Creates a folder/directory with specified full path
        /// </summary>
        /// <param name="dir"></param>
        private static void CreateDir(string dir)
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Format piece-value string to be the name of log file
        /// we don't use int.ToString(string format) method such as "00#", because this function may occur
        /// exception of "string can't format" when set some characters in string format </summary>
        /// <param name="fileName">incomplete log file path.</param>
        /// <param name="number">piece-value of log file name</param>
        private static string GenerateLogFileName(string fileName, int number)
        {
            var generatedFileName = fileName;

            // Number 0 leaves the name unchanged. A positive number goes between the base name and
            // the extension, e.g. C:\Log\App.log with 2 gives C:\Log\App2.log, and App without an
            // extension gives App2.
            if (0 < number)
            {
                var extension = Path.GetExtension(fileName) ?? string.Empty;
                var baseFileName = fileName;
                if (string.Empty != extension)
                {
                    baseFileName = fileName.Substring(0, fileName.Length - extension.Length);
                }

                generatedFileName = baseFileName + number + extension;
            }

            return generatedFileName;
        }

        /// <summary>
        /// Scan existing log files and find a number to be started number of log file</summary>
        /// <param name="pathOfLogFiles">the path of directory and log file name base string
        ///  such as C:\ProgramData\DRATELIO\Log\PromptWinLog4Net.log</param>
        /// <param name="maximumFilesNum"></param>
        /// <returns>Returns one bigger than the existing log files</returns>
        private static int GetCountExistingLogFiles(string pathOfLogFiles, int maximumFilesNum)
        {
            var countOfLogFiles = 1;
            string fileName;

            // Counts up from 1 and stops at the first missing numbered file. The result is
            // therefore 1 to maximumFilesNum + 1, and the last value means all slots are in use.
            for (; maximumFilesNum >= countOfLogFiles; countOfLogFiles++)
            {
                fileName = GenerateLogFileName(pathOfLogFiles, countOfLogFiles);
                if (!File.Exists(fileName))
                {
                    break;
                }
            }
            return countOfLogFiles;
        }

        /// <summary>Gets the identifier of the current thread</summary>
        private static string GetCurrentThreadId()
        {
            // Inside a running task the managed thread id is labelled as a task and padded to 7
            // characters.
            if (Task.CurrentId != null)
            {
                return "Task Id " + string.Format("{0}", Thread.CurrentThread.ManagedThreadId).PadLeft(7);
            }
            // Outside a task, a named thread shows its name padded to 16 characters. An unnamed
            // thread shows "Thread Id" plus its id padded to 6, 16 characters in all, matching the
            // 16-character ThreadId field of the pattern.
            return (string.IsNullOrEmpty(Thread.CurrentThread.Name) == false
                ? Thread.CurrentThread.Name.PadRight(16)
                : "Thread Id " + string.Format("{0}", Thread.CurrentThread.ManagedThreadId).PadLeft(6));
        }

        /// <summary>
        /// gets a LogFile appender object
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="threshold"></param>
        /// <param name="appendToFile"> True to append the message to the end of the file; 
        /// false to erase previous messages and start at the top of the file</param>
        /// <returns></returns>
        private static RollingFileAppender GetFileAppender(string fileName, Level threshold, bool appendToFile)
        {
            // Rolls over by size: at 10 MB the active file keeps its name, and older content moves
            // to numbered backups, of which up to 10 are kept.
            var fileAppender = new RollingFileAppender
            {
                Name = "RollingFileAppender",
                File = fileName,
                StaticLogFileName = true,
                AppendToFile = appendToFile,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 10,
                MaximumFileSize = "10MB",
                Layout = PatternLayout,
                Threshold = threshold
            };
            // Applies the settings above and opens the file before the appender is returned.
            fileAppender.ActivateOptions();
            return fileAppender;
        }

        /// <summary>
        /// Converts a <see cref="LevelEnum"/> to a <see cref="Level"/>.
        /// </summary>
        /// <param name="level">Specifies the log <see cref="LevelEnum"/>.</param>
        /// <returns>Returns the <see cref="Level"/>.</returns>
        private static Level GetLevel(LevelEnum level)
        {
            // Level.Off marks an entry to skip; LevelEnum.None and any unlisted value keep it.
            var level4Net = Level.Off;

            switch (level)
            {
                case LevelEnum.Debug:
                    // Debug is written only at Heavy.
                    if (ThresholdLevel == ThresholdLevelEnum.Heavy)
                    {
                        level4Net = Level.Debug;
                    }
                    break;

                // Error and Fatal are written at every threshold.
                case LevelEnum.Error:
                    level4Net = Level.Error;
                    break;

                case LevelEnum.Fatal:
                    level4Net = Level.Fatal;
                    break;

                case LevelEnum.Info:
                    // Info and Warn are written at Heavy and Medium but dropped at Normal.
                    if (ThresholdLevel == ThresholdLevelEnum.Heavy || ThresholdLevelEnum.Medium == ThresholdLevel)
                    {
                        level4Net = Level.Info;
                    }
                    break;

                case LevelEnum.Warn:
                    if (ThresholdLevel == ThresholdLevelEnum.Heavy || ThresholdLevelEnum.Medium == ThresholdLevel)
                    {
                        level4Net = Level.Warn;
                    }
                    break;
            }

            return level4Net;
        }

        /// <summary>
        /// Returns the number of the oldest log file.
        /// </summary>
        /// <param name="fileName">log file base name</param>
        /// <param name="maximumFilesNum">maximum number of log file.</param>
        /// <returns>piece value of log file name</returns>
        private static int GetNumberOldestLogFile(string fileName, int maximumFilesNum)
        {
            var oldestNo = 1;
            string eachFileName;
            // Starting from the current time lets any existing file with an earlier write time
            // become the oldest; if none qualifies, the result stays 1.
            DateTime dtCurrent = DateTime.Now;
            DateTime dtFile;

            for (var loop = oldestNo; maximumFilesNum >= loop; loop++)
            {
                eachFileName = GenerateLogFileName(fileName, loop);
                if (File.Exists(eachFileName))
                {
                    dtFile = File.GetLastWriteTime(eachFileName);
                    // The strictly-earlier test keeps the lower number when two files share the
                    // same write time.
                    if (dtFile < dtCurrent)
                    {
                        oldestNo = loop;
                        dtCurrent = dtFile;
                    }
                }
            }
            return oldestNo;
        }

        /// <summary>
        /// Processes messages in async.
        /// </summary>
        /// <param name="cancellationToken">Specify the CancellationToken to stop async process. </param>
        private static async void ProcessLoggingAsync(CancellationToken cancellationToken)
        {
            // Polls the queue and waits 10 ms only when it is empty. The token is checked only
            // during that wait, so entries already queued are still dequeued after cancellation.
            while (true)
            {
                if (LoggingQueue.TryDequeue(out var tuple) == false)
                {
                    try
                    {
                        await Task.Delay(10, cancellationToken).ConfigureAwait(false);
                        continue;
                    }
                    catch (TaskCanceledException)
                    {
                        // Task.Delay throws TaskCanceledException once the token is cancelled, and
                        // this is the loop's only exit.
                        LoggingStopped.Set();
                        break;
                    }
                }
                var args = tuple.Item1;
                var threadId = tuple.Item2;

                // The level is mapped when the entry is written, so a change to ThresholdLevel
                // also affects entries still waiting in the queue.
                var level = GetLevel(args.Level);
                if (Level.Off != level)
                {
                    // Caller details are appended only when there is no exception stack trace;
                    // with a stack trace, log4net writes the exception and its trace after the
                    // message.
                    var appendMessage = args.HasExceptionStackTrace ? string.Empty : " | " + args.CallerAttributesInfo;

                    // Three text forms: no error code gives the message alone, an error code with
                    // a message gives e.g. "FS01: copy failed", and an error code without a
                    // message uses ErrorCodeMessage, e.g. "Unknown error FS01." when no translator
                    // is set.
                    if (ErrorEnum.Undefined == args.ErrorCode)
                    {
                        WriteLogFile(level, args.SourceType, args.Message + appendMessage, args.Exception, threadId);
                    }
                    else if (args.HasMessage)
                    {
                        WriteLogFile(level, args.SourceType, $"{args.ErrorCode}: {args.Message}{appendMessage}",
                            args.Exception, threadId);
                    }
                    else
                    {
                        WriteLogFile(level, args.SourceType, args.ErrorCodeMessage + appendMessage,
                            args.Exception, threadId);
                    }
                }
            }
        }

        /// <summary>
        /// Flushes and closes the destination file. 
        /// </summary>
        public static void Shutdown()
        {
            // Cancelling ends the loop at its next idle wait, once the queue is empty; after the
            // loop has exited, closing the appender flushes and releases the file.
            CancellationTokenSource.Cancel();
            LoggingStopped.Wait();
            m_appender?.Close();
        }

        /// <summary>
        /// private method to log a message to the log file.
        /// </summary>
        /// <param name="level">message level.</param>
        /// <param name="callerType">Type of the log message issuer/caller</param>
        /// <param name="message">Specify the log message text.</param>
        /// <param name="exception">Specify the exception object, if any.</param>
        /// <param name="threadId">the current thread id</param>
        private static void WriteLogFile(Level level, Type callerType, string message, Exception exception, string threadId)
        {
            // Each caller type gets its log4net logger once, and later entries from that type
            // reuse it from the cache.
            if (Loggers.ContainsKey(callerType) == false)
            {
                var log = LogManager.GetLogger(callerType);
                Loggers.Add(callerType, log);
            }
            Loggers.TryGetValue(callerType, out var logger);

            // as Log4Net pattern layout setting, add new property in the LogicalThreadContext
            LogicalThreadContext.Properties["ThreadId"] = threadId;
            // The first argument tells log4net which type marks the call boundary for location
            // details, and the ThreadId property set just above fills %property{ThreadId} in the
            // layout.
            logger?.Logger.Log(callerType, level, message, exception);
        }
        #endregion Methods
    }
}
