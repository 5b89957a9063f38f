// Replacement for OxyPlot.Wpf's Plot (not served here): a PlotView whose model is built from the
// axis and series elements written in XAML. Those elements are logical children, so their bindings
// see the plot's DataContext; any change to them redraws the plot.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace OxyPlot.Wpf
{
    public class Plot : PlotView
    {
        private readonly PlotModel m_model = new PlotModel();

        public Plot()
        {
            Axes.CollectionChanged += OnElementsChanged;
            Series.CollectionChanged += OnElementsChanged;
        }

        public ObservableCollection<Axis> Axes { get; } = new ObservableCollection<Axis>();

        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();

        public override PlotModel ActualModel => m_model;

        protected override IEnumerator LogicalChildren =>
            Axes.Cast<object>().Concat(Series).ToList().GetEnumerator();

        internal void Synchronize()
        {
            lock (m_model.SyncRoot)
            {
                m_model.Axes.Clear();
                foreach (var axis in Axes)
                {
                    m_model.Axes.Add(axis.CreateModel());
                }
                m_model.Series.Clear();
                foreach (var series in Series)
                {
                    m_model.Series.Add(series.CreateModel());
                }
            }
            InvalidatePlot();
        }

        private void OnElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems?.OfType<FrameworkElement>() ?? Enumerable.Empty<FrameworkElement>())
            {
                RemoveLogicalChild(item);
            }
            foreach (var item in e.NewItems?.OfType<FrameworkElement>() ?? Enumerable.Empty<FrameworkElement>())
            {
                AddLogicalChild(item);
            }
            Synchronize();
        }
    }
}
