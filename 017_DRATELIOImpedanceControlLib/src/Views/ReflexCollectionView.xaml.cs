/*
 * Loads the markup that lists the ipsilateral and the contralateral reflexes of an ear, one item view each.
 */
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class ReflexCollectionView : ContentControl
    {
        public ReflexCollectionView()
        {
            this.InitializeComponent();
        }
    }
}
