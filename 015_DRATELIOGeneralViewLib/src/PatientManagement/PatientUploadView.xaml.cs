/*
 * Keeps the lists of a patient upload view scrolled in step with its DbPatientUploadViewModel.
 * Whenever DataContext changes, handlers move from the old view model to the new one. A change of
 * SortsByName scrolls the filtered list to the top, and additions to the selected device patients
 * scroll that list to the bottom. Scrolling the filtered list down to its end asks the view model
 * for another chunk of filtered patients.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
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
            // Unsubscribing the old view model first stops the view from reacting to a view model
            // it no longer shows.
            if (args.OldValue is DbPatientUploadViewModel oldViewModel)
            {
               oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
               oldViewModel.SelectedDevicePatients.CollectionChanged -= SelectedDevicePatients_CollectionChanged;
            }
            if (DataContext is DbPatientUploadViewModel viewModel)
            {
               viewModel.PropertyChanged += ViewModel_PropertyChanged;
               viewModel.SelectedDevicePatients.CollectionChanged += SelectedDevicePatients_CollectionChanged;
            }
         };
      }

      private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (nameof(DbPatientUploadViewModel.SortsByName) == e.PropertyName)
            FilteredPatients.ScrollToTop();
      }

      private void FilteredPatients_ScrollChanged(object sender, ScrollChangedEventArgs e)
      {
         // Only a downward scroll that ends at the bottom counts, for example offset 500 with
         // scrollable height 500, so scrolling up never loads more patients.
         if (e.VerticalChange > 0 && Math.Abs(e.VerticalOffset - FilteredPatients.ScrollableHeight) < float.Epsilon)
         {
            if (DataContext is DbPatientUploadViewModel viewModel)
               viewModel.AddFilteredPatientsChunk();
         }
      }

      private void FilteredPatients_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         // A list that becomes visible again starts at the top, not at its old scroll position.
         if (FilteredPatients.IsVisible)
            FilteredPatients.ScrollToTop();
      }

      private void SelectedDevicePatients_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         // Only additions scroll, so removals and resets keep the current position, and a hidden
         // list is not scrolled.
         if (SelectedDevicePatients.IsVisible && NotifyCollectionChangedAction.Add == e.Action)
            SelectedDevicePatients.ScrollToBottom();
      }
   }
}
