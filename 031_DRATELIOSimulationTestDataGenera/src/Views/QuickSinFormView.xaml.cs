/*
 * Loads the control's XAML-defined content in the constructor and defines no further members, so
 * all behavior sits in the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für QuickSinFormView.xaml
    /// </summary>
    public partial class QuickSinFormView : UserControl
    {
        public QuickSinFormView()
        {
            this.InitializeComponent();
        }
    }
}
