using System.Collections.ObjectModel;
using System.Windows;
using DRATELIO.ObviNor.DragAndDrop;
using DRATELIO.GuiViewModels.PatientManagement;

namespace DRATELIO.GeneralViewLib.PatientManagement
{
   /// <summary>A drag&amp;drop <see cref="System.Windows.Controls.ListBox" /> for <see cref="LeanDevicePatientViewModel" />.</summary>
   public class DevicePatientListBox : DragDropListBox<LeanDevicePatientViewModel>
   {
      /// <summary>Create a <see cref="DevicePatientListBox" />.</summary>
      public DevicePatientListBox()
      {
         AllowDrop = false;
      }

      /// <summary>Perform a drag &amp; drop operation</summary>
      /// <returns>One of <see cref="DragDropEffects" /></returns>
      protected override DragDropEffects DoDragDrop(DragDropEffects effects)
      {
         try
         {
            AllowDrop = true;

            return base.DoDragDrop(effects);
         }
         finally
         {
            AllowDrop = false;
         }
      }

      #region DragDropListBox<T>

      /// <summary>Triggered when an element is dragged over the <see cref="System.Windows.Controls.ListBox" />.</summary>
      protected override void OnDragOver(DragEventArgs e)
      {
         base.OnDragOver(e);
         if (null == InsertAdorner)
            return;

         var dropIndex = GetDropIndex();
         if (dropIndex == SelectedIndex || dropIndex == SelectedIndex + 1)
         {
            InsertAdorner.Visibility = Visibility.Hidden;
            e.Effects = e.Effects & ~(DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
         }
         else
         {
            InsertAdorner.UpdateOffset(dropIndex);
            InsertAdorner.Visibility = Visibility.Visible;
            e.Effects = e.Effects & ~(DragDropEffects.Copy | DragDropEffects.Link);
         }
      }

      /// <summary>Move an item after a drop action.</summary>
      /// <param name="selectedIndex">Index of the selected item.</param>
      /// <param name="dropIndex">Index where the selected item should be moved to.</param>
      protected override void MoveItem(int selectedIndex, int dropIndex)
      {
         if (dropIndex < selectedIndex) // ignore if dropIndex == selectedIndex
         {
            // selected item is to be moved before the previously selected one
            (ItemsSource as ObservableCollection<LeanDevicePatientViewModel>)?.Move(selectedIndex, dropIndex);
         }
         else if (selectedIndex < dropIndex)
         {
            // selected item is to be moved after the previously selected one
            (ItemsSource as ObservableCollection<LeanDevicePatientViewModel>)?.Move(selectedIndex, dropIndex - 1);
         }
      }
      #endregion
   }
}
