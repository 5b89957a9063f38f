/*
 * The constructor builds the form's element tree from its XAML markup, and the class defines no
 * state or handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für FreiburgerFormView.xaml
    /// </summary>
    public partial class FreiburgerFormView : UserControl
    {
        public FreiburgerFormView()
        {
            this.InitializeComponent();
        }
    }
}
