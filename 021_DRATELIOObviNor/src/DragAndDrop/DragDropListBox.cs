/*
 * A list box whose selected item the user can drag to another place in the list. While an item is
 * dragged over the list, an insert adorner marks the place; a drop hands the selected index and
 * the drop index to MoveItem, which the derived list implements for its item source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DRATELIO.ObviNor.DragAndDrop
{
    public abstract class DragDropListBox<T> : ListBox
    {
        private Point? m_dragStartPoint;
        private Point m_dragPoint;

        protected InsertAdorner InsertAdorner { get; private set; }

        /// <summary>
        /// Starts dragging the selected item; returns the effect of the drop.
        /// </summary>
        protected virtual DragDropEffects DoDragDrop(DragDropEffects effects)
            => DragDrop.DoDragDrop(this, new DataObject(typeof(T), SelectedItem), effects);

        protected virtual InsertAdorner CreateInsertAdorner(FrameworkElement adornedElement) => new InsertAdorner(adornedElement);

        /// <summary>
        /// Moves the item at selectedIndex so that it stands before the item at dropIndex.
        /// </summary>
        protected abstract void MoveItem(int selectedIndex, int dropIndex);

        /// <summary>
        /// The index before which the dragged item would be inserted at the last drag position.
        /// </summary>
        protected int GetDropIndex()
        {
            var isVertical = (InsertAdorner?.Orientation ?? Orientation.Vertical) == Orientation.Vertical;
            for (int index = 0; index < Items.Count; index++)
            {
                if (ItemContainerGenerator.ContainerFromIndex(index) is FrameworkElement container)
                {
                    var origin = container.TranslatePoint(new Point(0, 0), this);
                    var middle = isVertical ? origin.Y + container.ActualHeight / 2 : origin.X + container.ActualWidth / 2;
                    if ((isVertical ? m_dragPoint.Y : m_dragPoint.X) < middle)
                    {
                        return index;
                    }
                }
            }

            return Items.Count;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            m_dragStartPoint = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (MouseButtonState.Pressed != e.LeftButton || null == m_dragStartPoint || SelectedIndex < 0)
            {
                return;
            }

            var distance = e.GetPosition(this) - m_dragStartPoint.Value;
            if (System.Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            m_dragStartPoint = null;
            DoDragDrop(DragDropEffects.Move);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            if (null == InsertAdorner && AdornerLayer.GetAdornerLayer(this) is AdornerLayer adornerLayer)
            {
                InsertAdorner = CreateInsertAdorner(this);
                adornerLayer.Add(InsertAdorner);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            m_dragPoint = e.GetPosition(this);
            e.Effects = e.Data.GetDataPresent(typeof(T)) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            RemoveInsertAdorner();
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            m_dragPoint = e.GetPosition(this);
            var dropIndex = GetDropIndex();
            RemoveInsertAdorner();

            if (e.Data.GetDataPresent(typeof(T)) && SelectedIndex >= 0)
            {
                MoveItem(SelectedIndex, dropIndex);
            }

            e.Handled = true;
        }

        private void RemoveInsertAdorner()
        {
            if (null != InsertAdorner)
            {
                AdornerLayer.GetAdornerLayer(this)?.Remove(InsertAdorner);
                InsertAdorner = null;
            }
        }
    }
}
