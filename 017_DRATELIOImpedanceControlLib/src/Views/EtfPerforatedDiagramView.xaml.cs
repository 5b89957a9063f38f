/*
 * Code-behind for a chart control that sizes the axes of EtfPerforatedChart from an
 * ImpedanceViewModel. When the data context changes, the X maximum is set from TestDuration, X
 * steps are chosen from that maximum and the chart width, and the Y range is derived from
 * StartPressure. A plot resize recomputes only the X steps, so the Y range stays as it was when
 * the data context was last set.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels.Impedance;

namespace DRATELIO.ImpedanceControlLib.Views
{
    /// <summary>
    /// Interaction logic for ETFPerforatedDiagramView.xaml
    /// </summary>
    public partial class EtfPerforatedDiagramView : UserControl
    {
        public EtfPerforatedDiagramView()
        {
            InitializeComponent();

            DataContextChanged += (sender, eventArgs) =>
            {
                if (ViewModel != null)
                {
                    // The maximum must be set before UpdateXSteps runs, because the step choice
                    // reads XAxis.Maximum.
                    XAxis.Maximum = ViewModel.TestDuration;
                    UpdateXSteps();
                    CalcYAxisRange(ViewModel.StartPressure);
                }
            };
        }

        private ImpedanceViewModel ViewModel => DataContext as ImpedanceViewModel;

        private void UpdateXSteps()
        {
            const int onlyHorizontalStep = 388;
            const int twoAxesStep = 5;
            const int verticalStep = 10;

            const int maximum5 = 55;
            // At a chart width of 388 or less, minor gridlines are shown between coarser majors,
            // so the major step is twice the minor step. For example, a maximum of 60 gives minor
            // 10 and major 20. Wider charts hide minor gridlines and make the major step equal the
            // minor one.
            if (onlyHorizontalStep >= EtfPerforatedChart.ActualWidth)
            {
                XAxis.MinorStep = XAxis.Maximum <= maximum5 ? twoAxesStep : verticalStep;
                XAxis.MinorGridlineThickness = 1;
                XAxis.MajorStep = XAxis.Maximum <= maximum5 ? verticalStep : 2 * verticalStep;
            }
            else
            {
                XAxis.MinorStep = XAxis.Maximum <= maximum5 ? twoAxesStep : verticalStep;
                XAxis.MinorGridlineThickness = 0;
                XAxis.MajorStep = XAxis.MinorStep;
            }
        }

        private void CalcYAxisRange(double startPressure)
        {
            const int majorStepSmall = 50;
            const int majorStepLarge = 100;
            const int rangeLow = 50;
            const int rangeHigh = 50;
            const int pressureHigh = 400;
            const int yRangeMaxLimit = rangeLow;
            const int yRangeMinLimit = -50;
            // The Y maximum is start + 50 for starts of 50 or more, otherwise 50. The minimum is
            // start − 50 for starts of 50 or less, otherwise −50. For example, a start of 200
            // gives −50..250, a start of 30 gives −20..50, and a start of 50 gives 0..100.
            YAxis.Maximum = startPressure >= rangeLow ? startPressure + rangeHigh : yRangeMaxLimit;
            YAxis.Minimum = startPressure <= rangeLow ? startPressure - rangeHigh : yRangeMinLimit;
            // The major step is 100 when the magnitude of the start pressure is at least 400, and
            // 50 otherwise.
            YAxis.MajorStep = startPressure >= pressureHigh ? majorStepLarge :
                              startPressure <= -pressureHigh ? majorStepLarge :
                              majorStepSmall;
            YAxis.MinorTickSize = 0;
        }

        private void OnPlotSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateXSteps();
        }
    }
}
