/*
 * Wraps the update service in three task-returning calls that must run in order. CheckUpdate
 * stores the service's result. DownloadUpdate hands that result to the service and waits for its
 * completion event. VerifyUpdate checks the downloaded file against the same result. Both
 * completion and service errors signal a SemaphoreSlim that is replaced after each signal, and
 * errors are also forwarded through Error.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdate.Common.Models;
using DRATELIO.Common.AutoUpdateService;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.ViewModelsLib.Class
{
    internal class AutoUpdater
    {
        internal AutoUpdater()
        {
            ResetSemaphore();

            AutoUpdateService = new AutoUpdateService();
            // An error releases the current waiter and installs a fresh semaphore, so a pending
            // download wait ends early with hasCompleted still false.
            AutoUpdateService.ExceptionOccurred += (object o, Exception e) =>
            {
                Error?.Invoke(this, new ErrorEventArgs(e));
                ResetSemaphore();
            };
        }

        internal event ErrorEventHandler Error;

        #region Properties
        protected AutoUpdateService AutoUpdateService { get; }
        protected UpdateRequestResult CurrentResult { get; private set; }
        protected SemaphoreSlim SemaphoreSlim { get; private set; }
        #endregion

        private void ResetSemaphore()
        {
            SemaphoreSlim?.Release();
            // Count 0 and maximum 1, so the next WaitAsync blocks until Release is called.
            SemaphoreSlim = new SemaphoreSlim(0, 1);
        }

        #region Control Methods
        internal Task<bool> CheckUpdate(Environments environment)
        {
            return Task.Run(async () =>
            {
                string productName = ApplicationInfo.ProductName;
                string productDescription = ApplicationInfo.ProductName;
                Version version = Version.Parse(ApplicationInfo.ProductVersion);

                UpdateRequestResult result = await AutoUpdateService.CheckForUpdateAsync(productName,
                    productDescription, version, environment);
                // Kept for the later calls; until it is set, DownloadUpdate returns false.
                CurrentResult = result;
                return result.UpdateAvailable;
            });
        }

        internal Task<bool> DownloadUpdate(string filename)
        {
            return Task.Run(async () =>
            {
                if (CurrentResult == null || string.IsNullOrEmpty(filename))
                {
                    return false;
                }

                bool hasCompleted = false;
                // Taken before the start, so a completion that comes before the wait still ends it.
                SemaphoreSlim semaphore = SemaphoreSlim;
                EventHandler<DownloadCompletedEventArgs> onCompleted = (object sender, DownloadCompletedEventArgs args) =>
                    {
                        hasCompleted = true;
                        ResetSemaphore();
                    };
                AutoUpdateService.DownloadCompleted += onCompleted;
                AutoUpdateService.DownloadUpdate(CurrentResult, filename);

                // Gives up after five minutes without a signal; hasCompleted then stays false and
                // the download counts as failed.
                await semaphore.WaitAsync(TimeSpan.FromMinutes(5));
                AutoUpdateService.DownloadCompleted -= onCompleted;
                return hasCompleted;
            });
        }

        internal Task<bool> VerifyUpdate(string filename)
            => Task.Run(() => AutoUpdateService.VerifyDownload(CurrentResult, filename));
        #endregion
    }
}
