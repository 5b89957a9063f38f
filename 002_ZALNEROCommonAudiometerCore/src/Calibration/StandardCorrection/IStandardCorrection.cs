/*
 * A correction applied to the values the audiometer standard reads, for one transducer type and
 * free-field situation. CorrectLevelInfo may change the HL to SPL conversion for the corrections
 * after it.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection
{
    public interface IStandardCorrection
    {
        CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle);

        LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle);
    }
}
