using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Ladder diagrams of the balance tests (ABLB) of a test; the markers scale with the height of the view.
    /// </summary>
    public partial class AblbAudiometryView : UserControl
    {
        public AblbAudiometryView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) => MainGrid.DataContext = LadderDiagramsViewModelBase.Create(DataContext as BaseViewModel);
            SizeChanged += (sender, args) =>
                (MainGrid.DataContext as LadderDiagramsViewModelBase)?.UpdateScaling(args.NewSize.Height / 600, 2 * args.NewSize.Height / 600);
        }
    }
}
