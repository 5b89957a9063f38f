using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Table of the SISI results of one ear.
    /// </summary>
    public partial class SisiAudiometryTableView : UserControl
    {
        public SisiAudiometryTableView()
        {
            InitializeComponent();
        }
    }
}
