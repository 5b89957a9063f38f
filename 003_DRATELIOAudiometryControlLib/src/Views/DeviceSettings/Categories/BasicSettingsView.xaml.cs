/*
 * Code-behind for the basic settings page; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views.DeviceSettings.Categories
{
    /// <summary>
    /// Interaction logic for BasicSettingsView.xaml
    /// </summary>
    public partial class BasicSettingsView : UserControl
    {
        public BasicSettingsView()
        {
            InitializeComponent();
        }
    }
}
