/*
 * Export settings view code-behind; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace DRATELIO.Settings.Pages
{
    public partial class ExportSettingsView : UserControl
    {
        public ExportSettingsView()
        {
            InitializeComponent();
        }
    }
}
