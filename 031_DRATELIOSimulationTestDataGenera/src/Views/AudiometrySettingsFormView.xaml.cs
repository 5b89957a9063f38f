/*
 * Initializes the settings form by loading its XAML-defined content in the constructor; the class
 * holds no further fields or methods.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für AudiometrySettingsFormView.xaml
    /// </summary>
    public partial class AudiometrySettingsFormView : UserControl
    {
        public AudiometrySettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
