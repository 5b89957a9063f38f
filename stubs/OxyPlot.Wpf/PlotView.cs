// Replacement for OxyPlot.Wpf's PlotView (not served here): a WPF element that shows an OxyPlot
// PlotModel by rendering it through a DrawingContext. No panning, zooming or tracker.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using OxyPlot;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model),
            typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, OnModelChanged));

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public virtual PlotModel ActualModel => Model;

        Model IView.ActualModel => ActualModel;

        /// <summary>
        /// With no controller, nothing pans, zooms or tracks; OxyPlot.Wpf falls back to a default
        /// PlotController.
        /// </summary>
        public IController ActualController => null;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        public void InvalidatePlot(bool updateData = true)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.InvokeAsync(() => InvalidatePlot(updateData));
                return;
            }
            if (ActualModel is PlotModel model)
            {
                lock (model.SyncRoot)
                {
                    ((IPlotModel)model).Update(updateData);
                }
            }
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (ActualModel is PlotModel model && ActualWidth > 0 && ActualHeight > 0)
            {
                lock (model.SyncRoot)
                {
                    ((IPlotModel)model).Render(new DrawingRenderContext(drawingContext), ActualWidth, ActualHeight);
                }
            }
        }

        /// <summary>
        /// Hands a click to the model, which raises its mouse events.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // OxyPlot.Wpf routes the click through its controller; here it goes straight to the
            // model, and buttons other than left and right arrive as Middle.
            base.OnMouseDown(e);
            var position = e.GetPosition(this);
            ActualModel?.HandleMouseDown(this, new OxyMouseDownEventArgs
            {
                ChangedButton = e.ChangedButton == MouseButton.Left ? OxyMouseButton.Left
                    : e.ChangedButton == MouseButton.Right ? OxyMouseButton.Right : OxyMouseButton.Middle,
                ClickCount = e.ClickCount,
                Position = new ScreenPoint(position.X, position.Y)
            });
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (PlotView)d;
            ((IPlotModel)e.OldValue)?.AttachPlotView(null);
            ((IPlotModel)e.NewValue)?.AttachPlotView(view);
            view.InvalidatePlot();
        }

        /// <summary>
        /// Empty here; OxyPlot.Wpf sets the cursor and shows the zoom rectangle and tracker.
        /// </summary>
        public void SetCursorType(CursorType cursorType)
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void HideTracker()
        {
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }
    }
}
