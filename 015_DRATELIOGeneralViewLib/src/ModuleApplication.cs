/*
 * Base WPF application that decides at start-up whether the process opens a module window or only
 * handles registration. On Startup it sets the UI language, names the GUI thread, adds a log file
 * writer, and logs the product, OS and .NET versions. It then asks the database services in turn
 * to build a database from the command-line arguments. If one succeeds, the main window is shown
 * and paused warning prompts are released; otherwise the matching registration or unregistration
 * runs and the process kills itself. Until the database exists, OnMessageLogged turns selected
 * warnings and all errors into user prompts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.Integration;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GeneralViewLib
{
    /// <summary>
    /// A base implementation of <see cref="Application"/>.
    /// </summary>
    public abstract class ModuleApplication : Application
    {
        //Private

        #region Exe

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr handle);

        #endregion

        /// <summary>
        /// Restarted in the constructor, so both start-up times traced after the main window is
        /// shown are measured from construction.
        /// </summary>
        private readonly Stopwatch m_stopwatch = new Stopwatch();

        //Protected

        protected ILogger Logger { get; } = MessageLogger.Instance;

        /// <summary>
        /// Tried in enumeration order by CreateDatabase, and the first service whose
        /// CreateCriterion accepts the arguments supplies the database.
        /// </summary>
        protected abstract IEnumerable<IDatabaseService<IEnumerable<string>>> DatabaseServices { get; }
        /// <summary>
        /// Only consulted when no database service accepted the start-up arguments.
        /// </summary>
        public abstract IEnumerable<IModuleRegistrationService> ModuleRegistrationServices { get; }

        /// <summary>
        /// Called once from Startup with a non-null database, and the returned flag is ignored
        /// there.
        /// </summary>
        protected abstract bool CreateAndShowMainWindow(IModuleDatabase database);

        protected ModuleApplication()
        {
            m_stopwatch.Restart();

            // Warning prompts are collected here while paused; Resume is called only after the
            // main window has been created, so no prompt runs before a main window exists.
            WarningBuffer = new ActionDispatcher(Dispatcher);
            WarningBuffer.Pause();

            // Attached in the constructor so that both handlers are in place before the Startup
            // and Exit events are raised.
            Startup += ModuleApplication_Startup;
            Exit += ModuleApplication_Exit;
        }

        //Properties

        public string ModuleName => ApplicationInfo.FriendlyName;
        /// <summary>
        /// The main module file name with every ".exe" occurrence removed, e.g. "Module.exe" gives
        /// "Module"; processes are matched by this name.
        /// </summary>
        public static string ProcessName => Process.GetCurrentProcess().MainModule.ModuleName.Replace(".exe", string.Empty);
        /// <summary>
        /// The first other process with the same name, or null when this is the only instance.
        /// </summary>
        public static Process ExistingModuleProcess => Process.GetProcessesByName(ProcessName).FirstOrDefault(p => p.Id != Process.GetCurrentProcess().Id);
        /// <summary>
        /// Counts the current process as well, so it is true only when at least one other instance
        /// is running.
        /// </summary>
        public static bool IsModuleStillRunning => 1 < Process.GetProcessesByName(ProcessName).Length;
        /// <summary>
        /// False when no other instance exists.
        /// </summary>
        public static bool IsModuleResponding => ExistingModuleProcess?.Responding ?? false;

        protected ActionDispatcher WarningBuffer { get; }

        //Methods

        public void BringModuleProcessWindowToFront()
        {
            // Falls back to a zero handle when no other instance exists.
            var handle = ExistingModuleProcess?.MainWindowHandle ?? IntPtr.Zero;
            if (IsIconic(handle))
            {
                // A minimized window is restored before it is brought to the foreground.
                ShowWindow(handle, 9 /*SW_RESTORE*/);
            }
            SetForegroundWindow(handle);
        }

        public void KillExistingModuleProcess()
        {
            ExistingModuleProcess?.Kill();
        }

        /// <summary>
        /// Process.Kill ends the process at once, so the normal shutdown path, including the Exit
        /// handler, does not run.
        /// </summary>
        public void KillCurrentModuleProcess() => Process.GetCurrentProcess().Kill();

        //Private

        private void ModuleApplication_Startup(object sender, StartupEventArgs e)
        {
            var startupArgs = e.Args;

            //Language is set now since certain strings are sometimes translated earlier than the first call to LanguageReader.GetString()
            LanguageReader.Instance?.SetLanguage(SettingsManager.Get<Settings.AllUsers.Categories.GeneralSettings>().Language);

            //Thread.CurrentThread is only set after Application has been checked for uniqueness, hence we cannot set the name now
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
            {
                Thread.CurrentThread.Name = "GUI Thread";
            }

            //Add log writer
            MessageLogger.Instance.AddWriter(LogFileWriter.Create(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio, DirectoryNames.Log), $"{ModuleName.ToPathFriendly()}{FileExtensions.Log}", LogLevel.Info));

            //Create translator
            MessageLogger.ErrorTranslator = new Translator(LanguageReader.Instance);

            //Log application, Windows and .NET version
            MessageLogger.Log(LogLevel.Info, GetType(), $"{ModuleName} Version {ApplicationInfo.ProductVersion}");
            MessageLogger.Log(LogLevel.Info, GetType(), $"Operating System {WindowsInfo.LongName}");
            MessageLogger.Log(LogLevel.Info, GetType(), $".NET Framework Version {WindowsInfo.InstalledDotNetFrameworkVersion}");

            // Subscribed only while start-up is in progress, so database creation failures can be
            // shown to the user before any main window exists.
            MessageLogger.Instance.MessageLogged += OnMessageLogged;

            // Null means no database service accepted the arguments, which sends start-up down the
            // registration path.
            var database = CreateDatabase(startupArgs);

            if (null != database)
            {
                // Taken before the window is built, so it covers construction up to a ready
                // database.
                var dbTimeSpan = m_stopwatch.Elapsed;

                // Detached before the main window is created, so later warnings and errors are no
                // longer turned into prompts by this handler.
                MessageLogger.Instance.MessageLogged -= OnMessageLogged;

                CreateAndShowMainWindow(database);

                WarningBuffer.Resume();

                // One decimal with the invariant culture, e.g. 2.36 seconds is traced as "2.4 s"
                // regardless of the user's locale.
                Tracker.Instance.TrackTrace($"Database connection time: {dbTimeSpan.TotalSeconds.ToString("F1", CultureInfo.InvariantCulture)} s");
                Tracker.Instance.TrackTrace($"Total start-up time: {m_stopwatch.Elapsed.TotalSeconds.ToString("F1", CultureInfo.InvariantCulture)} s");
            }
            else
            {
                // Registration runs only on this path, so a process started with register or
                // unregister arguments never reaches a main window.
                RegisterModule(startupArgs);
                KillCurrentModuleProcess();
            }
        }

        /// <summary>
        /// Returns null when the list is empty or no criterion matches; later services are not
        /// asked once one matches.
        /// </summary>
        protected virtual IModuleDatabase CreateDatabase(IEnumerable<string> startupArgs)
        {
            foreach (var databaseService in DatabaseServices)
            {
                if (databaseService.CreateCriterion(startupArgs))
                {
                    return databaseService.CreateDatabase(startupArgs);
                }
            }

            return null;
        }

        protected virtual void RegisterModule(IEnumerable<string> startupArgs)
        {
            foreach (var registrationService in ModuleRegistrationServices)
            {
                // Each service checks its own arguments independently; if both its register and
                // unregister arguments are present, it registers first and then unregisters.
                if (startupArgs.Contains(registrationService.RegisterArg))
                {
                    registrationService.RegisterModule(MessageLogger.Instance);
                }

                if (startupArgs.Contains(registrationService.UnregisterArg))
                {
                    registrationService.UnregisterModule(MessageLogger.Instance);
                }
            }
        }

        /// <summary>
        /// Only warnings whose source type is exactly
        /// IntegrationDecorator&lt;IEnumerable&lt;string&gt;&gt; lead to a prompt; other warnings
        /// and all Info or Debug messages are ignored.
        /// </summary>
        protected virtual void OnMessageLogged(object sender, ILogEventArgs e)
        {
            switch (e.Level)
            {
                //Display special log messages
                case LogLevel.Warning:
                    {
                        if (e.SourceType == typeof(IntegrationDecorator<IEnumerable<string>>))
                        {
                            // The prompt goes through WarningBuffer; when the user confirms with
                            // OK, the main window is cleaned up without self-destruct and the
                            // process is killed.
                            WarningBuffer.AddOrInvoke(async () =>
                            {
                                var response = await DialogHandler.PromptUserAsync(e.Message, LanguageReader.Instance.GetString(StringIDEnum.StringIDGeneralError), PromptButtons.OK, PromptImage.Warning);
                                if (PromptResponse.OK == response)
                                {
                                    (MainWindow as SybeNo.Interface.IBaseWindow)?.CleanUp(false);
                                    KillCurrentModuleProcess();
                                }
                            });
                        }
                        break;
                    }
                case LogLevel.Error:
                case LogLevel.Fatal:
                    {
                        // Shown modally with the module name as caption, which blocks the logging
                        // thread until the user closes the box.
                        MessageBox.Show(e.Message, ModuleName, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    }
            }

        }

        /// <summary>
        /// Waits at most 100 ms for the log writers to shut down, and exit continues whether or not
        /// they have finished.
        /// </summary>
        private void ModuleApplication_Exit(object sender, ExitEventArgs e) => MessageLogger.Instance.ShutdownWritersAsync().Wait(100);
    }
}
