/*
 * Code-behind for a reflex-decay chart that sets the X maximum from the view model's Duration. It
 * then picks X and Y steps from that maximum and the chart's current width and height. Resizing
 * the plot recomputes both steps but leaves the maximum unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels.Impedance;

namespace DRATELIO.ImpedanceControlLib.Views
{
    /// <summary>
    /// Interaction logic for ReflexDecayDiagramView.xaml
    /// </summary>
    public partial class ReflexDecayDiagramView : UserControl
    {
        public ReflexDecayDiagramView()
        {
            InitializeComponent();

            DataContextChanged += (sender, eventArgs) =>
            {
                if (ViewModel != null)
                {
                    SetXMax(ViewModel.Duration);
                    UpdateXSteps();
                    UpdateYStep();
                }
            };
        }

        private ImpedanceViewModel ViewModel => DataContext as ImpedanceViewModel;

        public void SetXMax(double xMax)
        {
            // Uses an exact double comparison. A duration of 12 stays at 12, while any other
            // duration is padded by 2; for example, 15 becomes 17 and 20 becomes 22.
            XAxis.Maximum = xMax.Equals(12) ? xMax : xMax + 2;
        }

        private void UpdateXSteps()
        {
            // && binds tighter than ||, so the width test applies only to a maximum of 22. A
            // narrow chart with a maximum of 22 therefore gets major 5 and minor 1. A maximum of
            // 12 or less, or 17, gets major 2 and minor 1. Any other value gets 5 and 5.
            var isMajorStep2 = XAxis.Maximum <= 12 || XAxis.Maximum.Equals(17) || XAxis.Maximum.Equals(22) && ReflexDecayChart.ActualWidth > 388;
            var isMinorStep1 = isMajorStep2 || XAxis.Maximum.Equals(22);
            XAxis.MajorStep = isMajorStep2 ? 2 : 5;
            XAxis.MinorStep = isMinorStep1 ? 1 : 5;
        }
        
        private void UpdateYStep()
        {
            // Taller charts use a fine major step of 0.05 with no minor gridlines. At heights of
            // 260 or less, a step of 0.25 is used and minor gridlines are drawn.
            if (ReflexDecayChart.ActualHeight > 260)
            {
                YAxis.MajorStep = 0.05;
                YAxis.MinorGridlineThickness = 0;
            }
            else
            {
                YAxis.MajorStep = 0.25;
                YAxis.MinorGridlineThickness = 1;
            }
        }

        private void OnPlotSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateXSteps();
            UpdateYStep();
        }
    }
}
