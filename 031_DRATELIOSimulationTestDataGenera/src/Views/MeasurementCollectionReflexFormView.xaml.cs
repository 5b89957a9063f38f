/*
 * Code-behind for a content-control-based view; its constructor only loads the associated XAML
 * markup and adds no logic.
 */
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views {
    /// <summary>
    /// Interaction logic for MeasurementCollectionReflexFormView.xaml
    /// </summary>
    public partial class MeasurementCollectionReflexFormView : ContentControl {
        public MeasurementCollectionReflexFormView() {
            InitializeComponent();
        }
    }
}
