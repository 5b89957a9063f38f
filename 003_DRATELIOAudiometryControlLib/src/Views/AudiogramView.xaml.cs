using System.Collections.Generic;
using System.Windows;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Shows the standard and, if measured, the high frequency tone audiogram of a tone audiometry view model.
    /// Loaded instances are the views an audiometer controller can drive.
    /// </summary>
    public partial class AudiogramView : AudiogramViewBase
    {
        private static readonly List<FrameworkElement> m_loadedViews = new List<FrameworkElement>();

        public AudiogramView()
        {
            InitializeComponent();
            Loaded += (sender, args) => m_loadedViews.Add(this);
            Unloaded += (sender, args) => m_loadedViews.Remove(this);
        }

        /// <summary>
        /// Gets the audiogram views that are currently shown.
        /// </summary>
        public static IEnumerable<FrameworkElement> LoadedViews => m_loadedViews.ToArray();

        protected override void CreateViewModelProvider(BaseViewModel viewModel)
        {
            ViewModelProvider = new AudiogramViewModelProvider(viewModel);
            MainGrid.DataContext = ViewModelProvider;
        }

        protected override void UpdateChildren(Size viewSize)
        {
            if (ViewModelProvider.StandardAudiogramViewModel == null)
            {
                return;
            }

            // The same linear marker scale as the speech audiogram, at 600 the full size.
            var plotHeight = StandardPlot.ActualHeight;
            ViewModelProvider.Resizer.UpdateMarkerScale(1 - 0.0016 * (600 - plotHeight), 2.2 - 0.0026 * (600 - plotHeight));
            ViewModelProvider.Resizer.UpdateAxisLabels(viewSize.Width < 400, viewSize.Width < 800, viewSize.Height < 300);
            ViewModelProvider.Resizer.UpdateLegendScale(IsOffscreenRendering);
            foreach (var viewModel in ViewModelProvider.AllAudiogramViewModels)
            {
                viewModel.InvalidatePlot(false);
            }
        }
    }
}
