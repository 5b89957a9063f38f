namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a threshold pair measurement.
    /// </summary>
    public class ThresholdPair
    {
        /// <summary>
        /// Gets/sets the first frequency.
        /// </summary>
        public int Frequency1 { get; set; }

        /// <summary>
        /// Gets/sets the first intensity.
        /// </summary>
        public int Intensity1 { get; set; }

        /// <summary>
        /// Gets/sets the second frequency.
        /// </summary>
        public int Frequency2 { get; set; }

        /// <summary>
        /// Gets/sets the second intensity.
        /// </summary>
        public int Intensity2 { get; set; }
    }
}
