/*
 * Loads the form's element tree from XAML in the constructor; the class itself carries no state
 * and handles no events.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für LangenbeckFormView.xaml
    /// </summary>
    public partial class LangenbeckFormView : UserControl
    {
        public LangenbeckFormView()
        {
            this.InitializeComponent();
        }
    }
}
