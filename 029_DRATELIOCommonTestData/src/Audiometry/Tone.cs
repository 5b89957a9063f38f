using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using System.Linq;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a tone-based-measurement.
    /// </summary>
    public class Tone : AudiometryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tone"/> class.
        /// </summary>
        public Tone()
        {
            Condition = ConditionEnum.Unaided; // Tone is the only test, where a default condition is necessary.
            BoneLineStyle = BCLineStyleEnum.Dashed;
        }

        /// <summary>
        /// Gets/sets the thresholds.
        /// </summary>
        public Threshold[] Thresholds { get; set; }

        /// <summary>
        /// Gets the status of the measurement.
        /// </summary>
        [XmlIgnore]
        public MeasurementStatus? Status
        {
            get
            {
                return Thresholds == null || !Thresholds.Any()
                    ? (MeasurementStatus?)null
                    : Thresholds.Any(t => t.Status == ToneAudiometryStatus.Undefined)
                        ? MeasurementStatus.Undefined
                        : Thresholds.Any(t => t.Status == ToneAudiometryStatus.NotHeard)
                            ? MeasurementStatus.Fail
                            : MeasurementStatus.Pass;
            }
        }

        /// <summary>
        /// Gets/sets the screening status.
        /// </summary>
        public MeasurementStatus? ScreeningStatus { get; set; }

        /// <summary>
        /// Gets/sets the thresholdmethod of the test.
        /// </summary>
        public ThresholdMethodEnum ThresholdMethod { get; set; }

        /// <summary>
        /// Gets/sets an array of available air frequencies.
        /// </summary>
        public int[] AvailableAirFrequencies { get; set; } = new int[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Gets/sets an array of available bone frequencies.
        /// </summary>
        public int[] AvailableBoneFrequencies { get; set; } = new int[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Gets/sets an array of available harmonic distortion frequencies.
        /// </summary>
        public int[] AvailableHwFrequencies { get; set; } = new int[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>
        /// Updates the fields with values from <see cref="IDeviceConfiguration"/>
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        public override void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            base.UpdateFrom(deviceConfiguration);
            DisplayType = deviceConfiguration.DisplayType ?? DisplayTypeEnum.Combined;
            BoneLineStyle = deviceConfiguration.BoneLineStyle ?? BCLineStyleEnum.Dashed;
        }
    }
}
