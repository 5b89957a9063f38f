using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Ladder diagrams of the MLB tests of one ear; the markers scale with the height of the view.
    /// </summary>
    public partial class MlbAudiometryView : UserControl
    {
        public MlbAudiometryView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) => MainGrid.DataContext = LadderDiagramsViewModelBase.Create(DataContext as BaseViewModel);
            SizeChanged += (sender, args) =>
                (MainGrid.DataContext as LadderDiagramsViewModelBase)?.UpdateScaling(args.NewSize.Height / 600, 2 * args.NewSize.Height / 600);
        }
    }
}
