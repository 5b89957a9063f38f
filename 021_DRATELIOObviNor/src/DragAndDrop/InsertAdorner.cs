/*
 * Draws the line that marks where a dragged item of a list would be inserted. The line lies
 * between two item containers of the adorned list, across the list, and is inset by Boundary at
 * both ends.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DRATELIO.ObviNor.DragAndDrop
{
    public class InsertAdorner : Adorner
    {
        private double m_offset;

        public InsertAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        /// <summary>
        /// Thickness of the line.
        /// </summary>
        public double Thickness { get; set; } = 2.0;

        /// <summary>
        /// Distance between the ends of the line and the edges of the list.
        /// </summary>
        public double Boundary { get; set; }

        /// <summary>
        /// Orientation of the list: Vertical lists get a horizontal line, Horizontal lists a vertical one.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        /// <summary>
        /// Moves the line before the item at the index; an index past the last item puts it after the last item.
        /// </summary>
        public void UpdateOffset(int index)
        {
            m_offset = 0.0;
            if (AdornedElement is ItemsControl itemsControl && itemsControl.Items.Count > 0)
            {
                var isAfterLast = index >= itemsControl.Items.Count;
                if (itemsControl.ItemContainerGenerator.ContainerFromIndex(isAfterLast ? itemsControl.Items.Count - 1 : index) is FrameworkElement container)
                {
                    var origin = container.TranslatePoint(new Point(0, 0), AdornedElement);
                    m_offset = Orientation.Vertical == Orientation
                        ? origin.Y + (isAfterLast ? container.ActualHeight : 0.0)
                        : origin.X + (isAfterLast ? container.ActualWidth : 0.0);
                }
            }

            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(SystemColors.HighlightBrush, Thickness);
            var size = AdornedElement.RenderSize;
            if (Orientation.Vertical == Orientation)
            {
                drawingContext.DrawLine(pen, new Point(Boundary, m_offset), new Point(size.Width - Boundary, m_offset));
            }
            else
            {
                drawingContext.DrawLine(pen, new Point(m_offset, Boundary), new Point(m_offset, size.Height - Boundary));
            }
        }
    }
}
