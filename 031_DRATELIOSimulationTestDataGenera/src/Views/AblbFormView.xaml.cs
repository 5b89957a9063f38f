/*
 * Builds this user control's visual tree from its XAML markup in the constructor and adds no other
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für AblbFormView.xaml
    /// </summary>
    public partial class AblbFormView : UserControl
    {
        public AblbFormView()
        {
            this.InitializeComponent();
        }
    }
}
