/*
 * Display settings view code-behind; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace DRATELIO.Settings.Pages
{
    public partial class DisplaySettingsView : UserControl
    {
        public DisplaySettingsView()
        {
            InitializeComponent();
        }
    }
}
