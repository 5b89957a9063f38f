/*
 * Code-behind for a reflex item that shortens its frequency and level labels as the control
 * narrows. It reapplies them on data context change using the current ActualWidth.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels.Impedance;

namespace DRATELIO.ImpedanceControlLib.Views
{
    /// <summary>
    /// Interaction logic for ReflexItemView.xaml
    /// </summary>
    public partial class ReflexItemView : UserControl
    {
        public ReflexItemView()
        {
            InitializeComponent();
            DataContextChanged += (sender, eventArgs) =>
            {
                DisplayValuesOnSize(ActualWidth);
            };
        }

        private ReflexViewModel ViewModel => DataContext as ReflexViewModel;

        private void DisplayValuesOnSize(double newWidth)
        {
            // At widths of 100 or less, the frequency is cut at its first space. The level is cut
            // at 139 or less.
            FrequencyTextBlock.Text = 100 >= newWidth ? ViewModel?.LocalizedFrequency?.Split(' ')[0] : ViewModel?.LocalizedFrequency;
            DBHLTextBlock.Text = 139 >= newWidth ? ViewModel?.LocalizedLevel?.Split(' ')[0] : ViewModel?.LocalizedLevel;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Height-only changes leave the labels alone.
            if (!e.WidthChanged) return;
            DisplayValuesOnSize(e.NewSize.Width);
        }
    }
}
