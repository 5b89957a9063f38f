namespace DRATELIO.Common.TestData.Abr
{
    /// <summary>
    /// Represents the base-values-class of the points of a abr measurement.
    /// </summary>
    public class AbrPoint
    {
        /// <summary>
        /// Gets/sets the time.
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// Gets/sets the detection percentage.
        /// </summary>
        public double DetectionPercentage { get; set; }
    }
}
