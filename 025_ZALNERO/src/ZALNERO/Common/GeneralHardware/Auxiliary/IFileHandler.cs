/*
 * Browses and edits a file system through string paths: it lists folders and files, reads and
 * writes whole files as byte arrays, deletes, creates and renames entries, and launches an
 * executable. UsesRemoteFileBrowser tells callers which browsing mode applies.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using ZALNERO.Common.GeneralHardware.Attributes;

    public interface IFileHandler
    {
        bool UsesRemoteFileBrowser { get; }

        string GetFolderPath(DirectoryLocation location);

        string[] GetDirectoryNames(string path);

        string[] GetFileNames(string path);

        string[] GetFileNames(string path, string filter);

        byte[] GetFile(string path);

        void SetFile(string path, byte[] data);

        void DeleteFile(string path);

        void CreateDirectory(string path);

        void DeleteDirectory(string path);

        void RenameDirectoryOrFile(string path, string newName);
        
        /// <summary>
        /// Run is the only member here with its own RemoteTimeout, set to 60000.
        /// </summary>
        [RemoteTimeout(60000)]
        void Run(string exePath, bool exitMain);
    }
}
