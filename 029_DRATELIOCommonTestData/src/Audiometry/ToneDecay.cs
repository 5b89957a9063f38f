using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a tone decay measurement.
    /// </summary>
    public class ToneDecay : AudiometryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToneDecay"/> class.
        /// </summary>
        public ToneDecay()
        {
            DisplayType = DisplayTypeEnum.TwoAudiograms;
        }

        /// <summary>
        /// Gets/sets the result of the measurement.
        /// </summary>
        public MeasurementStatus Result { get; set; }

        /// <summary>
        /// Gets/sets the frequency.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets/sets the base level.
        /// </summary>
        public int BaseLevel { get; set; }

        /// <summary>
        /// Gets/sets the increment.
        /// </summary>
        public int Increment { get; set; }

        /// <summary>
        /// Gets/sets the durations.
        /// </summary>
        public int[] Durations { get; set; }
    }
}
