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

         var mainWindow = Application.Current.MainWindow;
         if (mainWindow != null)
         {
            mainWindow.LocationChanged += (sender, args) => CancelPatientSearch();
            mainWindow.SizeChanged += (sender, args) => CancelPatientSearch();
            mainWindow.Deactivated += (sender, args) => CancelPatientSearch();
         }
      }

      private void CancelPatientSearch()
      {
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
         return obj is T dependencyObject ? dependencyObject.FindVisualChildren<Popup>().FirstOrDefault() : null;
      }

      private void PreviewSessionButton_MouseLeave(object sender, MouseEventArgs e)
      {
         if (GetFirstPopupChildOf<Button>(sender) is Popup popup)
         {
            popup.IsOpen = false;
            if (popup.DataContext is DeviceSessionViewModel session)
               Tracker.Instance.TrackEvent("PREVIEW", "Session", "Session was previewed.", session.TestDataViewModels.Count);
         }
      }
   }
}
