using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a sisi-measurement.
    /// </summary>
    public class Sisi : AudiometryBase
    {
        /// <summary>
        /// Gets/sets an array of available air frequencies.
        /// </summary>
        public int[] AvailableAirFrequencies { get; set; } = new int[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Initializes a new instance of the <see cref="Sisi"/> class.
        /// </summary>
        public Sisi()
        {
            DisplayType = DisplayTypeEnum.Table;
        }

        /// <summary>
        /// Gets/sets the result of the test.
        /// </summary>
        public Result[] Results { get; set; }
    }
}
