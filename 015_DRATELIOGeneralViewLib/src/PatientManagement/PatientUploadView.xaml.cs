using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.GeneralViewLib.PatientManagement.ViewModels;

namespace DRATELIO.GeneralViewLib.PatientManagement
{
   public partial class PatientUploadView
   {
      public PatientUploadView()
      {
         InitializeComponent();

         DataContextChanged += (sender, args) =>
         {
            if (DataContext is DbPatientUploadViewModel viewModel)
            {
               viewModel.PropertyChanged += (s, e) =>
               {
                  if (nameof(DbPatientUploadViewModel.SortsByName) == e.PropertyName)
                     FilteredPatients.ScrollToTop();
               };
               viewModel.SelectedDevicePatients.CollectionChanged += SelectedDevicePatients_CollectionChanged;
            }
         };
      }

      private void FilteredPatients_ScrollChanged(object sender, ScrollChangedEventArgs e)
      {
         if (e.VerticalChange > 0 && Math.Abs(e.VerticalOffset - FilteredPatients.ScrollableHeight) < float.Epsilon)
         {
            if (DataContext is DbPatientUploadViewModel viewModel)
               viewModel.AddFilteredPatientsChunk();
         }
      }

      private void FilteredPatients_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         if (FilteredPatients.IsVisible)
            FilteredPatients.ScrollToTop();
      }

      private void SelectedDevicePatients_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         if (SelectedDevicePatients.IsVisible && NotifyCollectionChangedAction.Add == e.Action)
            SelectedDevicePatients.ScrollToBottom();
      }
   }
}
