// Replacement for OxyPlot.Wpf's series elements (not served here): XAML elements of a Plot that
// take their points from a bound collection and redraw the plot when it changes.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource),
            typeof(IEnumerable), typeof(Series), new PropertyMetadata(null, OnItemsSourceChanged));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        internal abstract OxyPlot.Series.Series CreateModel();

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => (Parent as Plot)?.Synchronize();

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (Series)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
            (series.Parent as Plot)?.Synchronize();
        }
    }

    public class LineSeries : Series
    {
        // The default stands for OxyPlot's automatic colour (OxyColors.Automatic).
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(nameof(Color),
            typeof(Color), typeof(LineSeries), new PropertyMetadata(Color.FromArgb(0, 0, 0, 1), (d, e) => ((d as FrameworkElement)?.Parent as Plot)?.Synchronize()));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Only ItemsSource and Color reach the OxyPlot series; OxyPlot.Wpf's LineSeries also
        /// passes on settings such as StrokeThickness, DataFieldX and DataFieldY.
        /// </summary>
        internal override OxyPlot.Series.Series CreateModel() => new OxyPlot.Series.LineSeries
        {
            ItemsSource = ItemsSource,
            Color = OxyColor.FromArgb(Color.A, Color.R, Color.G, Color.B)
        };
    }
}
