/*
 * The constructor loads the control's layout from its XAML markup; no state, events or logic live
 * in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für AudiometryFormView.xaml
    /// </summary>
    public partial class AudiometryFormView : UserControl
    {
        public AudiometryFormView()
        {
            this.InitializeComponent();
        }
    }
}
