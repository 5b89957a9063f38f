using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Tone audiogram of a tone test or of one ear's tone audiometry.
    /// </summary>
    public partial class AudiometryDiagramView : UserControl
    {
        public AudiometryDiagramView()
        {
            InitializeComponent();
        }
    }
}
