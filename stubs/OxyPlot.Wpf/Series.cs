// Replacement for OxyPlot.Wpf's series elements (not served here): XAML elements of a Plot that
// take their points from a bound collection and redraw the plot when it changes.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;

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
        internal override OxyPlot.Series.Series CreateModel() => new OxyPlot.Series.LineSeries { ItemsSource = ItemsSource };
    }
}
