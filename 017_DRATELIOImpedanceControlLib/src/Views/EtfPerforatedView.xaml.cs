/*
 * Loads the markup whose only content is an EtfPerforatedDiagramView.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class EtfPerforatedView : UserControl
    {
        public EtfPerforatedView()
        {
            this.InitializeComponent();
        }
    }
}
