/*
 * Code-behind for a content control view whose constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views {
    public partial class ETFIntactFormView : ContentControl {
        public ETFIntactFormView() {
            InitializeComponent();
        }
    }
}
