/*
 * Code-behind for the device information page; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace DRATELIO.AudiometryControlLib.Views.DeviceSettings.Categories
{
    /// <summary>
    /// Interaction logic for DeviceInformationView.xaml
    /// </summary>
    public partial class DeviceInformationView : UserControl
    {
        public DeviceInformationView()
        {
            InitializeComponent();
        }
    }
}
