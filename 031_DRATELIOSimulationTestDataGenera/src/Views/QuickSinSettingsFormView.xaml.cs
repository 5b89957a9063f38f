/*
 * Initializing this control loads its XAML markup; it adds no fields, handlers or logic of its own
 * beyond that call.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für QuickSinSettingsFormView.xaml
    /// </summary>
    public partial class QuickSinSettingsFormView : UserControl
    {
        public QuickSinSettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
