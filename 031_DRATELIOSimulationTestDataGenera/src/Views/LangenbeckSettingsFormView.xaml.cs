/*
 * The settings form's layout comes entirely from its XAML markup, which the constructor loads; the
 * class adds no other behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für LangenbeckSettingsFormView.xaml
    /// </summary>
    public partial class LangenbeckSettingsFormView : UserControl
    {
        public LangenbeckSettingsFormView()
        {
            this.InitializeComponent();
        }
    }
}
