using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Controls of the audiometer that an audiometer controller drives.
    /// </summary>
    public partial class AudiometerControllerView : UserControl
    {
        public AudiometerControllerView()
        {
            InitializeComponent();
        }
    }
}
