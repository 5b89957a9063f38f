/*
 * Constructing this settings control loads its XAML markup, and nothing else happens in code;
 * there is no state and no event wiring.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für OtoacousticEmissionSettingsFormView.xaml
    /// </summary>
    public partial class OtoacousticEmissionSettingsFormView : UserControl
    {
        public OtoacousticEmissionSettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
