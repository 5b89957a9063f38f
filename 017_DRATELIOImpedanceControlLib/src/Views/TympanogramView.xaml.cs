/*
 * Hosts an OxyPlot plot whose bottom-axis tick spacing follows the plot width.
 */
using OxyPlot;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class TympanogramView : UserControl
    {
        public TympanogramView()
        {
            this.InitializeComponent();
        }

        private void OnPlotSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Narrower than 238: ticks every 300, otherwise every 200.
            TympXAxis.MajorStep = e.NewSize.Width < 238 ? 300 : 200;
        }
    }
}
