 /*
  * Shows the standard open or save file dialog and the Windows API Code Pack folder picker,
  * logging a screen view through Tracker before each one. Both methods return true with the chosen
  * path only when the user confirms, and otherwise return false with a null path. Both start in
  * InitialDirectory when it exists, or in FallbackDirectory otherwise. File dialogs are owned by
  * the WPF main window. The folder picker needs a native handle, which comes from the constructor
  * or is looked up lazily from the process's main window and cached in m_owner.
  */
 using System;
 using System.IO;
 using System.Linq;
 using System.Windows;
 using DRATELIO.Common.Tracking.Wpf;
 using DRATELIO.SybeNo.Class;
 using DRATELIO.SybeNo.Interface;
 using Microsoft.Win32;
 using Microsoft.WindowsAPICodePack.Dialogs;
 using Process = System.Diagnostics.Process;

 namespace DRATELIO.ObviNor.Class
 {
     public class CommonDialogService : ICommonDialogService
     {
         /// <summary>
         /// Native owner window for the folder picker; IntPtr.Zero means it is not known yet and
         /// makes OwnerHandle look it up.
         /// </summary>
         private IntPtr m_owner;

         public CommonDialogService()
         {
             m_owner = IntPtr.Zero;
         }

         public CommonDialogService(IntPtr owner)
         {
             m_owner = owner;
         }

         public bool SelectFile(FileDialogSettings dialogSettings, out string filePath)
         {
             Tracker.Instance.TrackScreenView("SelectFileDialog");

             // OverwritePrompt makes the save dialog ask before replacing an existing file; typing
             // the result as the base FileDialog lets both kinds share the setup that follows.
             var fileDialog = dialogSettings.UseSaveFileDialog
                 ? (FileDialog)new SaveFileDialog { OverwritePrompt = true }
                 : new OpenFileDialog();

             fileDialog.ValidateNames = true;

             fileDialog.FileName = dialogSettings.DefaultFileName;
             fileDialog.DefaultExt = dialogSettings.DefaultExtension;
             fileDialog.Title = dialogSettings.Title;
             fileDialog.Filter = dialogSettings.Filter;
             // Directory.Exists returns false for null, empty or missing paths, so any of these
             // falls back; the fallback path itself is not checked.
             fileDialog.InitialDirectory = Directory.Exists(dialogSettings.InitialDirectory) ? dialogSettings.InitialDirectory : dialogSettings.FallbackDirectory;

             // ShowDialog returns a nullable bool, and only true counts as a choice, so both
             // cancel and null yield false.
             if (fileDialog.ShowDialog(Owner) == true)
             {
                 filePath = fileDialog.FileName;
                 return true;
             }
             else
             {
                 filePath = null;
                 return false;
             }
         }

         public bool SelectDirectory(DirectoryDialogSettings dialogSettings, out string directoryPath)
         {
             Tracker.Instance.TrackScreenView("SelectDirectoryDialog");

             var folderBrowserDialog = new CommonOpenFileDialog
                                           {
                                               IsFolderPicker = true,
                                               Multiselect = false,
                                               Title = dialogSettings.Title,
                                               AllowNonFileSystemItems = false,
                                               InitialDirectory =
                                                   Directory.Exists(dialogSettings.InitialDirectory)
                                                       ? dialogSettings.InitialDirectory
                                                       : dialogSettings.FallbackDirectory
                                           };

             if (folderBrowserDialog.ShowDialog(OwnerHandle) == CommonFileDialogResult.Ok)
             {
                 // With Multiselect off, FileNames holds the single chosen folder.
                 directoryPath = folderBrowserDialog.FileNames.FirstOrDefault();
                 return true;
             } else
             {
                 directoryPath = null;
                 return false;
             }
         }

         private Window Owner => Application.Current.MainWindow;

         /// <summary>
         /// If the process has no main window yet, the handle is zero, nothing is cached, and the
         /// lookup repeats on the next call. Once the handle is non-zero, it is reused for the life
         /// of the service.
         /// </summary>
         private IntPtr OwnerHandle => IntPtr.Zero != m_owner
                                           ? m_owner
                                           : (m_owner = Process.GetCurrentProcess().MainWindowHandle);
     }
 }
