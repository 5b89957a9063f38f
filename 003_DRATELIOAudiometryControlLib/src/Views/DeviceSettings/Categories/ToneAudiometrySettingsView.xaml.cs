/*
 * Code-behind for the tone audiometry settings page; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views.DeviceSettings.Categories
{
    /// <summary>
    /// Interaction logic for ToneAudiometrySettingsView.xaml
    /// </summary>
    public partial class ToneAudiometrySettingsView : UserControl
    {
        public ToneAudiometrySettingsView()
        {
            InitializeComponent();
        }
    }
}
