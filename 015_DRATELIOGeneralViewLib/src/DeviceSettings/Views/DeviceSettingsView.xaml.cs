/*
 * Code-behind for the device settings user control; its constructor only loads the XAML-defined
 * component.
 */
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.DeviceSettings.Views
{
    /// <summary>
    /// Interaction logic for DeviceSettingsView.xaml
    /// </summary>
    public partial class DeviceSettingsView : UserControl
    {
        public DeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
