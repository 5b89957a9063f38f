/*
 * Hides patient search browsers whenever the application's main window moves, resizes or loses
 * focus, and opens a session preview popup while the pointer is over its button. On each Loaded
 * the view first drops any earlier subscription, then subscribes to those three main window events
 * and remembers the window. Unloaded drops the subscription again, so handlers do not pile up when
 * the view is loaded more than once. Leaving a preview button closes its popup and records a
 * tracking event with the session's test data count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.GeneralViewLib.PatientManagement.ViewModels;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.SybeNo.Class;
using DRATELIO.ObviNor.Class;

namespace DRATELIO.GeneralViewLib.PatientManagement
{
   public partial class PatientDownloadView
   {
      public PatientDownloadView()
      {
         InitializeComponent();

         Loaded += (s, e) =>
         {
            // Loaded can fire again after Unloaded, so old handlers are removed before new ones
            // are added.
            DetachMainWindow();
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
            {
               mainWindow.LocationChanged += MainWindow_Changed;
               mainWindow.SizeChanged += MainWindow_Changed;
               mainWindow.Deactivated += MainWindow_Changed;
               // Kept so DetachMainWindow unsubscribes from this same window even if
               // Application.Current.MainWindow changes later.
               _mainWindow = mainWindow;
            }
         };
         Unloaded += (s, e) => DetachMainWindow();
      }

      private Window _mainWindow;

      private void MainWindow_Changed(object sender, EventArgs args) => CancelPatientSearch();

      private void DetachMainWindow()
      {
         if (_mainWindow == null)
            return;
         _mainWindow.LocationChanged -= MainWindow_Changed;
         _mainWindow.SizeChanged -= MainWindow_Changed;
         _mainWindow.Deactivated -= MainWindow_Changed;
         _mainWindow = null;
      }

      private void CancelPatientSearch()
      {
         // Nothing happens unless the DataContext is a DbPatientDownloadViewModel, and only
         // AssignableDevicePatientViewModel items have their browser hidden.
         if (DataContext is DbPatientDownloadViewModel viewModel)
            viewModel.DevicePatientViewModels.OfType<AssignableDevicePatientViewModel>()
                     .ForEach(p => p.PatientBrowserViewModel.IsVisible = false);
      }

      private void PreviewSessionButton_MouseEnter(object sender, MouseEventArgs e)
      {
         if (GetFirstPopupChildOf<Button>(sender) is Popup popup)
            popup.IsOpen = true;
      }

      private Popup GetFirstPopupChildOf<T>(object obj) where T : DependencyObject
      {
         // Returns null when obj is not a T or when no Popup is found among its visual children.
         return obj is T dependencyObject ? dependencyObject.FindVisualChildren<Popup>().FirstOrDefault() : null;
      }

      private void PreviewSessionButton_MouseLeave(object sender, MouseEventArgs e)
      {
         if (GetFirstPopupChildOf<Button>(sender) is Popup popup)
         {
            popup.IsOpen = false;
            // The tracked number is the count of test data entries in the previewed session, and
            // nothing is tracked when the popup's DataContext is not a DeviceSessionViewModel.
            if (popup.DataContext is DeviceSessionViewModel session)
               Tracker.Instance.TrackEvent("PREVIEW", "Session", "Session was previewed.", session.TestDataViewModels.Count);
         }
      }
   }
}
