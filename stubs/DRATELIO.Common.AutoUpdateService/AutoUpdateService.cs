// Stand-in for the maker's auto-update service client (DRATELIO.Common.AutoUpdateService).
// The real client asks the maker's update server for releases; this one reads a local update feed:
// the folder named by the environment variable DRATELIO_UPDATE_FEED_DIR holds one subfolder per
// environment (e.g. "Prod") with installers named "<product> <version>.msi". Without the variable
// or folder no update is available.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdate.Common.Models;

namespace DRATELIO.Common.AutoUpdateService
{
    public class AutoUpdateService
    {
        public const string FeedDirectoryVariable = "DRATELIO_UPDATE_FEED_DIR";

        public event EventHandler<Exception> ExceptionOccurred;

        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        public Task<UpdateRequestResult> CheckForUpdateAsync(string productName, string productDescription, Version version,
            Environments environment)
        {
            return Task.Run(() =>
            {
                var result = new UpdateRequestResult();
                var feedDirectory = Environment.GetEnvironmentVariable(FeedDirectoryVariable);
                var directory = string.IsNullOrEmpty(feedDirectory) ? null : Path.Combine(feedDirectory, environment.ToString());
                if (directory == null || !Directory.Exists(directory))
                {
                    return result;
                }

                var newest = Directory.GetFiles(directory, productName + " *.msi")
                    .Select(f => (File: f, Version: Version.TryParse(Path.GetFileNameWithoutExtension(f)
                        .Substring(productName.Length + 1), out var v) ? v : null))
                    .Where(r => r.Version != null && r.Version > version)
                    .OrderByDescending(r => r.Version)
                    .FirstOrDefault();
                if (newest.File != null)
                {
                    result.UpdateAvailable = true;
                    result.Version = newest.Version;
                    result.SourceFile = newest.File;
                }
                return result;
            });
        }

        /// <summary>Starts copying the release's installer to fileName; raises DownloadCompleted or ExceptionOccurred.</summary>
        public void DownloadUpdate(UpdateRequestResult result, string fileName)
        {
            Task.Run(() =>
            {
                try
                {
                    File.Copy(result.SourceFile, fileName, true);
                    DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(fileName));
                }
                catch (Exception exception)
                {
                    ExceptionOccurred?.Invoke(this, exception);
                }
            });
        }

        /// <summary>True when the downloaded file has the same content as the release's installer.</summary>
        public bool VerifyDownload(UpdateRequestResult result, string fileName)
        {
            if (result?.SourceFile == null || !File.Exists(fileName))
            {
                return false;
            }

            using (var source = File.OpenRead(result.SourceFile))
            using (var target = File.OpenRead(fileName))
            {
                return SHA256.HashData(source).SequenceEqual(SHA256.HashData(target));
            }
        }
    }
}
