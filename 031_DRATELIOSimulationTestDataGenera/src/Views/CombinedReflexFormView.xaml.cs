/*
 * Derives from ContentControl instead of UserControl and only loads its XAML markup in the
 * constructor, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für CombinedReflexFormView.xaml
    /// </summary>
    public partial class CombinedReflexFormView : ContentControl
    {
        public CombinedReflexFormView()
        {
            this.InitializeComponent();
        }
    }
}
