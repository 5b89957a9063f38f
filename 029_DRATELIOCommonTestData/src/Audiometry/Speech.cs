using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
    /// <summary>
    /// Represents the base-values-class of a speech-measurement.
    /// </summary>
    [XmlInclude(typeof(Freiburger))]
    public class Speech : AudiometryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Speech"/> class.
        /// </summary>
        public Speech()
        {
            BoneLineStyle = BCLineStyleEnum.Solid;
        }

        /// <summary>
        /// Gets/sets the scores.
        /// </summary>
        public Score[] Scores { get; set; }

        /// <summary>
        /// Gets/sets the level unit.
        /// </summary>
        public LevelUnit LevelUnit { get; set; }

        /// <summary>
        /// Updates the fields with values from <see cref="IDeviceConfiguration"/>
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration.</param>
        public override void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            base.UpdateFrom(deviceConfiguration);
            DisplayType = deviceConfiguration.DisplayType ?? DisplayTypeEnum.SingleAudiogram;
            BoneLineStyle = deviceConfiguration.BoneLineStyle ?? BCLineStyleEnum.Solid;
        }
    }
}
