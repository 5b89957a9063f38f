/*
 * Only loads this control's XAML-defined content in the constructor; all layout and behavior are
 * declared in the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für MlbFormView.xaml
    /// </summary>
    public partial class MlbFormView : UserControl
    {
        public MlbFormView()
        {
            this.InitializeComponent();
        }
    }
}
