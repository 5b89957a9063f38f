/*
 * The conditions an audiometer is calibrated under: the selected tone and speech standards, the
 * calibration method and the preferred calibration level. SettingsReloaded tells that they were
 * read again.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public interface ICalibrationConditions
    {
        string CurrentToneStandard { get; set; }

        string CurrentSpeechStandard { get; set; }

        LevelMode CalibrationMethod { get; set; }

        PreferredCalibrationLevel PreferredCalibrationLevel { get; set; }

        event ReloadedDelegate SettingsReloaded;
    }
}
