/*
 * File and directory pickers, each configured by a settings object, returning a bool and handing
 * the path back through an out parameter.
 */
using DRATELIO.SybeNo.Class;

namespace DRATELIO.SybeNo.Interface
{
    public interface ICommonDialogService
    {
        bool SelectFile(FileDialogSettings dialogSettings, out string filePath);

        bool SelectDirectory(DirectoryDialogSettings dialogSettings, out string directoryPath);
    }
}
