/*
 * Before each render, pulls the axis inward by half the plot area's height or width, so it is
 * drawn across the plot's middle.
 */
using OxyPlot;
using OxyPlot.Axes;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    /// <summary>
    /// OxyPlot axis with centered axis 
    /// </summary>
    public class CenteredLinearAxis : LinearAxis
    {
        public override void Render(IRenderContext rc, int pass)
        {
            AxisDistance = (this.IsHorizontal() ? -PlotModel.PlotArea.Height : -PlotModel.PlotArea.Width) / 2;
            base.Render(rc, pass);
        }
    }
}
