/*
 * Code-behind for a list-box-based view; its constructor only loads the associated XAML markup and
 * adds no logic.
 */
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views {
    /// <summary>
    /// Interaction logic for MeasurementCollectionDecayFormView.xaml
    /// </summary>
    public partial class MeasurementCollectionDecayFormView : ListBox {
        public MeasurementCollectionDecayFormView() {
            InitializeComponent();
        }

    }
}
