/*
 * Loads the markup of a content control that adds no children.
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
