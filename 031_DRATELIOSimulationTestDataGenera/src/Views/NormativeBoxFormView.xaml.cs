/*
 * Code-behind for a content control view; the constructor only loads the associated XAML markup.
 */
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views {
    /// <summary>
    /// Interaction logic for NormativeBoxFormView.xaml
    /// </summary>
    public partial class NormativeBoxFormView : ContentControl {
        public NormativeBoxFormView() {
            InitializeComponent();
        }
    }
}
