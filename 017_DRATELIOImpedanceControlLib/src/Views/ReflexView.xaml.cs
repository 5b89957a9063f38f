/*
 * Loads the markup that shows the reflexes of an ear through a ReflexCollectionView.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class ReflexView : UserControl
    {
        public ReflexView()
        {
            this.InitializeComponent();
        }
    }
}
