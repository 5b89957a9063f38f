/*
 * Adds no members to ChangeObserver and behaves exactly as its base type.
 */
using ZALNERO.Common.CommonTools.EventTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class MaxLevelsChangeObserver : ChangeObserver
    {
    }
}
