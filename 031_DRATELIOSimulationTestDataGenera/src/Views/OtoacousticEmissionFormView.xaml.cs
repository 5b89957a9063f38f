/*
 * Builds the emission form's visual tree from XAML on construction; the class declares no fields,
 * properties or event handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für OtoacousticEmissionFormView.xaml
    /// </summary>
    public partial class OtoacousticEmissionFormView : UserControl
    {
        public OtoacousticEmissionFormView()
        {
            this.InitializeComponent();
        }
    }
}
