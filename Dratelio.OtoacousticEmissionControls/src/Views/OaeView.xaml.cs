/*
 * Shows the OAE measurement of one ear (an OaeViewModel): protocol, result and quality, and a table
 * of the measured frequencies.
 */
using System.Windows.Controls;

namespace Dratelio.OtoacousticEmissionControls.Views
{
    /// <summary>
    /// Interaction logic for OaeView.xaml
    /// </summary>
    public partial class OaeView : UserControl
    {
        public OaeView()
        {
            InitializeComponent();
        }
    }
}
