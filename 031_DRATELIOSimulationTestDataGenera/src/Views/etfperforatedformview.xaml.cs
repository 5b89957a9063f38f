/*
 * Loads the control's XAML-defined content when constructed; everything else about this form lives
 * in the markup, not in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für ETFPerforatedFormView.xaml
    /// </summary>
    public partial class ETFPerforatedFormView : UserControl
    {
        public ETFPerforatedFormView()
        {
            this.InitializeComponent();
        }
    }
}
