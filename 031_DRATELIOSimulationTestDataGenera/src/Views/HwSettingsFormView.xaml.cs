/*
 * Constructing this control loads its XAML layout; no fields, events or methods are added beyond
 * that single initialization call.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für HwSettingsFormView.xaml
    /// </summary>
    public partial class HwSettingsFormView : UserControl
    {
        public HwSettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
