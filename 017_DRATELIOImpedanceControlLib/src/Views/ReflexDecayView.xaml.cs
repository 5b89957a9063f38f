/*
 * Loads the markup that shows the chosen reflex decay of an ear in a diagram above all its reflex decays.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class ReflexDecayView : UserControl
    {
        public ReflexDecayView()
        {
            this.InitializeComponent();
        }
    }
}
