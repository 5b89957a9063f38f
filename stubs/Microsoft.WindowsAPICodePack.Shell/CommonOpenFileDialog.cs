// Replacement for the folder picker of the Windows API Code Pack (CommonOpenFileDialog), which
// NuGet does not serve here. It hands the work on to WPF's own folder dialog (OpenFolderDialog);
// only the folder-picking use is covered, with the members the project calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        private readonly List<string> m_fileNames = new List<string>();

        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        public string Title { get; set; }

        public bool AllowNonFileSystemItems { get; set; }

        public string InitialDirectory { get; set; }

        public IEnumerable<string> FileNames => m_fileNames;

        /// <summary>
        /// Shows the dialog owned by the WPF window with the given handle (or unowned when the
        /// handle belongs to no WPF window) and keeps the chosen folders.
        /// </summary>
        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            if (!IsFolderPicker)
            {
                throw new NotSupportedException("Only the folder picker is available.");
            }

            var dialog = new OpenFolderDialog
            {
                Title = Title,
                Multiselect = Multiselect,
                InitialDirectory = InitialDirectory
            };

            Window owner = ownerWindowHandle == IntPtr.Zero ? null : HwndSource.FromHwnd(ownerWindowHandle)?.RootVisual as Window;
            bool? chosen = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);

            m_fileNames.Clear();
            if (chosen != true)
            {
                return CommonFileDialogResult.Cancel;
            }
            m_fileNames.AddRange(dialog.FolderNames);
            return CommonFileDialogResult.Ok;
        }
    }
}
