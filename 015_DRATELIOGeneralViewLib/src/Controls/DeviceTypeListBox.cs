/*
 * Reorders DeviceTypeViewModel items by dragging within the list itself, with a horizontal insert
 * marker.
 */
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.ObviNor.DragAndDrop;
using System.Collections.ObjectModel;
using System.Windows;

namespace DRATELIO.GeneralViewLib.Controls
{
    public class DeviceTypeListBox : DragDropListBox<DeviceTypeViewModel>
    {
        public DeviceTypeListBox()
        {
            // Drops stay off outside a drag that this list starts itself.
            this.AllowDrop = false;
        }

        protected override InsertAdorner CreateInsertAdorner(FrameworkElement adornedElement) => new InsertAdorner(this)
        {
            Thickness = 3.0,
            Boundary = 6.0,
            Orientation = System.Windows.Controls.Orientation.Horizontal
        };

        protected override DragDropEffects DoDragDrop(DragDropEffects effects)
        {
            try
            {
                // AllowDrop is true only while base.DoDragDrop runs. The finally block turns it
                // off again even if the drag throws.
                this.AllowDrop = true;
                return base.DoDragDrop(effects);
            }
            finally
            {
                this.AllowDrop = false;
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (this.InsertAdorner is null)
                return;
            var dropIndex = this.GetDropIndex();
            // Gaps SelectedIndex and SelectedIndex + 1 sit directly before and after the dragged
            // item, so dropping there would not move it. The marker is hidden and all effects are
            // cleared.
            if (dropIndex == (this.SelectedIndex) || dropIndex == (this.SelectedIndex + 1))
            {
                this.InsertAdorner.Visibility = Visibility.Hidden;
                e.Effects &= ~(DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
            }
            else
            {
                this.InsertAdorner.UpdateOffset(dropIndex);
                this.InsertAdorner.Visibility = Visibility.Visible;
                // Elsewhere only Move is left among the effects.
                e.Effects &= ~(DragDropEffects.Copy | DragDropEffects.Link);
            }
        }

        protected override void MoveItem(int selectedIndex, int dropIndex)
        {
            // dropIndex counts gaps before the item is removed. When moving down, removing the
            // item shifts later entries up by one. For example, in A,B,C,D dragging A to gap 3
            // calls Move(0, 2) and gives B,C,A,D. Equal indices, or an ItemsSource that is not an
            // ObservableCollection, change nothing.
            if (dropIndex < selectedIndex)
                (this.ItemsSource as ObservableCollection<DeviceTypeViewModel>)?.Move(selectedIndex, dropIndex);
            else if (selectedIndex < dropIndex)
                (this.ItemsSource as ObservableCollection<DeviceTypeViewModel>)?.Move(selectedIndex, dropIndex - 1);
        }
    }
}
