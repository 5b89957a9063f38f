using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a threshold measurement.
    /// </summary>
    public class Threshold
    {
        /// <summary>
        /// Gets/sets the frequency.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets/sets the intensity.
        /// </summary>
        public int? Intensity { get; set; }

        /// <summary>
        /// Gets/sets the masking intensity.
        /// </summary>
        public int? IntensityMasked { get; set; }

        /// <summary>
        /// Gets/sets the status.
        /// </summary>
        public ToneAudiometryStatus Status { get; set; }

        /// <summary>
        /// Gets/sets the type of the presentation.
        /// </summary>
        public PulseTypeEnum? PresentationType { get; set; }

        /// <summary>
        /// Gets/sets the type of the signal.
        /// </summary>
        public InputTypesEnum SignalType { get; set; }
    }
}
