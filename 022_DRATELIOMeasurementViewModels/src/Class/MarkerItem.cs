namespace DRATELIO.MeasurementViewModels.Class
{
    using System.Diagnostics.CodeAnalysis;
    using OxyPlot;

    /// <summary>
    /// Equals 'OxyPlot.ScatterPoint' struct but having ScreenPoints only,<br/>
    /// because ScatterPoint always creates DataPoint internally causing errors or erroneous charts for measurements not supported by OxyPlot.
    /// </summary>
    [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
    public struct MarkerItem
    {
        public ScreenPoint[] ScreenPoints;
        public bool IsFilled;
        public MarkerType Shape;
        public double ScalingFactor => MarkerType.Custom == Shape ? 1.0 : 1.0 + 8.0;
    }
}
