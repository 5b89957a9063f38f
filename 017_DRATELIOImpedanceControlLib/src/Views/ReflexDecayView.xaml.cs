/*
 * Loads the markup of a user control that declares no content.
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
