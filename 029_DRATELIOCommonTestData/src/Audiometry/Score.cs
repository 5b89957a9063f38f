using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a score measurement.
    /// </summary>
    public class Score
    {
        /// <summary>
        /// Gets/sets the main intensity of the measurement.
        /// </summary>
        public int? Intensity { get; set; }

        /// <summary>
        /// Gets/sets the masking intensity of the measurement.
        /// </summary>
        public int? IntensityMasked { get; set; }

        /// <summary>
        /// Gets/sets the percentage of the measurement.
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// Gets/sets the total word count of the measurement.
        /// </summary>
        public int TotalWordCount { get; set; }

        /// <summary>
        /// Gets/sets the recognized word count count of the measurement.
        /// </summary>
        public int RecognizedWordCount { get; set; }

        /// <summary>
        /// Gets/sets the status of the measurement.
        /// </summary>
        public ToneAudiometryStatus Status { get; set; }

        /// <summary>
        /// Gets/sets the input type of the signal type.
        /// </summary>
        public InputTypesEnum SignalType { get; set; }

        /// <summary>
        /// Gets/sets the name of the test.
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// Gets/sets the name of the test group.
        /// </summary>
        public string TestGroupName { get; set; }

        /// <summary>
        /// Gets/sets whether the free field equivalent filter was active.
        /// </summary>
        public bool IsFreeFieldEquivalentFilterActive { get; set; }

        /// <summary>
        /// Gets/sets the index of the measurement.
        /// </summary>
        public int Index { get; set; }
    }
}
