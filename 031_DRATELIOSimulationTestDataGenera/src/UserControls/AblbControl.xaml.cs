/*
 * Code-behind that adds no behavior of its own beyond building the control's visual tree.
 */
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.UserControls
{
    /// <summary>
    /// Interaction logic for AblbControl.xaml
    /// </summary>
    public partial class AblbControl : UserControl
    {
        public AblbControl()
        {
            // Named markup elements are unavailable until this call, so any later constructor code
            // must follow it.
            this.InitializeComponent();
        }
    }
}
