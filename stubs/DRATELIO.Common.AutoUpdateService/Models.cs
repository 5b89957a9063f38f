// Stand-in for the maker's auto-update client models (DRATELIO.Common.AutoUpdate.Common.*).
using System;

namespace DRATELIO.Common.AutoUpdate.Common.Enums
{
    public enum Environments
    {
        Prod
    }
}

namespace DRATELIO.Common.AutoUpdate.Common.Models
{
    /// <summary>The answer to an update request: the newest release found, if newer than the running one.</summary>
    public class UpdateRequestResult
    {
        public bool UpdateAvailable { get; set; }

        public Version Version { get; set; }

        /// <summary>The installer of the release in the update feed.</summary>
        public string SourceFile { get; set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
