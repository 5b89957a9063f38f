using System.Windows;
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Base of the views that show audiogram plots: builds the plot models from each new data context and lets
    /// the view rescale them whenever its size changes.
    /// </summary>
    public abstract class AudiogramViewBase : UserControl
    {
        protected AudiogramViewBase()
        {
            DataContextChanged += (sender, args) =>
            {
                if (DataContext is BaseViewModel viewModel)
                {
                    CreateViewModelProvider(viewModel);
                    UpdateChildren(RenderSize);
                }
            };
            SizeChanged += (sender, args) =>
            {
                if (ViewModelProvider != null)
                {
                    UpdateChildren(args.NewSize);
                }
            };
        }

        public AudiogramViewModelProvider ViewModelProvider { get; protected set; }

        /// <summary>
        /// Gets whether the view is rendered outside a window, as for printing.
        /// </summary>
        public bool IsOffscreenRendering => Window.GetWindow(this) == null;

        protected abstract void UpdateChildren(Size viewSize);

        protected abstract void CreateViewModelProvider(BaseViewModel viewModel);
    }
}
