/*
 * The constructor loads the pairing form's layout from its XAML markup; the class itself holds no
 * state and handles no events.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für PairSettingsFormView.xaml
    /// </summary>
    public partial class PairSettingsFormView : UserControl
    {
        public PairSettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
