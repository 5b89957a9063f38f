/*
 * Holds the log threshold setting, Normal by default, and can be created empty or copied from
 * another instance.
 */
using DRATELIO.SybeNo.Class;

namespace DRATELIO.LoggingLib
{
    /// <summary>
    /// This class provides the data for message logger setting. 
    /// </summary>
    public class LoggerSettings
    {
        /// <summary>
        /// Gets or sets the log output threshold level.
        /// </summary>
        public ThresholdLevelEnum ThresholdLevel { get; set; } = ThresholdLevelEnum.Normal;

        /// <summary>
        /// Init the data member
        /// </summary>
        public LoggerSettings()
        { }

        /// <summary>
        /// Copy-Constructor
        /// </summary>
        /// <param name="loggerSettings"></param>
        public LoggerSettings(LoggerSettings loggerSettings)
        {
            // Hands the source instance to CopyPropertiesTo with the new instance as its target.
            loggerSettings.CopyPropertiesTo(this);
        }
    }
}
