/*
 * Runs the update flow from the user interface. It pauses the application's background work and
 * asks AutoUpdater whether a newer release exists for the production environment. If the user
 * agrees, it downloads the installer into a per-product temp folder, verifies it, starts it and
 * shuts the application down. The processing indicator covers each wait and is hidden before the
 * prompt. Every path that does not end in shutdown reaches the final hide-and-resume steps, so
 * Pause and Resume stay paired.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using ILogger = DRATELIO.Common.Logging.Interface.ILogger;

namespace DRATELIO.ViewModelsLib
{
    public class AutoUpdateViewModel : BaseViewModel
    {
        public AutoUpdateViewModel(ILogger logger, IDialogService dialogService, IStoppable stoppableDispatcher)
        {
            Logger = logger;
            DialogService = dialogService;
            StoppableDispatcher = stoppableDispatcher;

            AutoUpdater = new AutoUpdater();
            // The updater is built here rather than passed in; its errors only reach the log, and
            // are dropped if Logger is null.
            AutoUpdater.Error += OnErrorOccured;
        }

        #region Properties
        protected ILogger Logger { get; }
        public IDialogService DialogService { get; }
        public IStoppable StoppableDispatcher { get; }

        internal AutoUpdater AutoUpdater { get; }
        protected Environments CurrentEnvironment => Environments.Prod;
        /// <summary>
        /// Temp path, then company name, product name and an AutoUpdater folder;
        /// CheckAndCreateDownloadDirectory must run before a download writes here.
        /// </summary>
        protected string DownloadDirectory => Path.Combine(Path.GetTempPath(),
            ApplicationInfo.CompanyName, ApplicationInfo.ProductName, "AutoUpdater");
        /// <summary>
        /// Uses the running version, e.g. product X at version 2.1.0 gives "X 2.1.0.msi", so the
        /// name reflects the installed release.
        /// </summary>
        protected string SetupFileName => ApplicationInfo.ProductName + " "
            + ApplicationInfo.ProductVersion + ".msi";
        protected string FullSetupFileName => Path.Combine(DownloadDirectory, SetupFileName);
        #endregion

        private void OnErrorOccured(object sender, System.IO.ErrorEventArgs e)
        {
            Logger?.LogError(GetType(), "Failed to Auto-Update Sessions!", e.GetException());
        }

        private void CheckAndCreateDownloadDirectory()
        {
            if (!Directory.Exists(DownloadDirectory))
            {
                Directory.CreateDirectory(DownloadDirectory);
            }
        }

        private void CheckAndDeleteOldSetupFile()
        {
            // Removes a leftover installer from an earlier attempt before the new download writes
            // the same path.
            if (File.Exists(FullSetupFileName))
            {
                File.Delete(FullSetupFileName);
            }
        }

        #region Control Methods
        public async Task CheckForUpdatesAsync()
        {
            // Pause all application tasks
            StoppableDispatcher.Pause();
            DialogService.ShowProcessingIndicator(this);

            // Must come first, because CheckUpdate stores the result that DownloadUpdate and
            // VerifyUpdate rely on.
            bool updateAvailable = await AutoUpdater.CheckUpdate(CurrentEnvironment);
            if (updateAvailable)
            {
                // Hidden so the indicator does not sit over the yes/no prompt.
                DialogService.HideProcessingIndicator(this);

                string message = string.Format(LanguageReader.Instance.GetString(StringIDEnum.AUTOUPDATEVIEWMODEL_INSTALL_MESSAGE), ApplicationInfo.ProductName);
                string caption = LanguageReader.Instance.GetString(StringIDEnum.AUTOUPDATEVIEWMODEL_INSTALL_CAPTION);
                if (await DialogHandler.PromptUserAsync(message, caption,
                    PromptButtons.YesNo, PromptImage.Question) == PromptResponse.Yes)
                {
                    DialogService.ShowProcessingIndicator(this);
                    try
                    {
                        CheckAndCreateDownloadDirectory();
                        CheckAndDeleteOldSetupFile();
                    }
                    catch
                    {
                        DialogService.HideProcessingIndicator(this);
                        StoppableDispatcher.Resume();
                        throw;
                    }

                    // A failed download skips verification; either failure leaves updateDownloaded
                    // false and falls through to resume.
                    bool updateDownloaded = await AutoUpdater.DownloadUpdate(FullSetupFileName);
                    if (updateDownloaded)
                    {
                        updateDownloaded = await AutoUpdater.VerifyUpdate(FullSetupFileName);
                    }

                    if (updateDownloaded)
                    {
                        // UseShellExecute lets the shell open the .msi with its associated
                        // installer.
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = FullSetupFileName,
                            UseShellExecute = true
                        });
                        Application.Current.Shutdown();
                        // Returns early so the paused work is not resumed while the application
                        // closes.
                        return;
                    }
                }
            }

            // Reached when no update exists, the user answers No, or the download or verification
            // fails.
            DialogService.HideProcessingIndicator(this);
            // Resume tasks if we didn't close the application
            StoppableDispatcher.Resume();
        }
        #endregion
    }
}
