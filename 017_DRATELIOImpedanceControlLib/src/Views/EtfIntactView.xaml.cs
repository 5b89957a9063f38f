/*
 * Loads the markup that stacks a tympanogram plot above a value table.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class EtfIntactView : UserControl
    {
        public EtfIntactView()
        {
            this.InitializeComponent();
        }
    }
}
