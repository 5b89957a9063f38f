/*
 * Provides two standard corrections: one that returns its inputs unchanged, and a wrapper that
 * forwards every call to a replaceable inner correction. The wrapper starts with the pass-through
 * correction, so it yields unchanged values until another correction is assigned.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection
{
    /// <summary>
    /// Returns the same calibration and level objects it receives and leaves hlToSpl as passed, so
    /// using it applies no correction at all.
    /// </summary>
    class VoidCorrection : IStandardCorrection
    {
        public CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            return calibrationInfo;
        }

        public LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl, 
            FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            return levelInfo;
        }
    }

    internal class WrappedCorrection : IStandardCorrection
    {
        public WrappedCorrection()
        {
            // Starting with the pass-through correction keeps StandardCorrection non-null, so both
            // forwarding methods work before any correction is assigned.
            StandardCorrection = new VoidCorrection();
        }

        /// <summary>
        /// Write-only from outside; assigning a different correction changes the results of every
        /// later call on this wrapper.
        /// </summary>
        public IStandardCorrection StandardCorrection { private get; set; }

        public CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType,
            FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            return StandardCorrection.CorrectCalibrationInfo(calibrationInfo, transducerType, freeFieldMode, freeFieldAngle);
        }

        public LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl, 
            FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            return StandardCorrection.CorrectLevelInfo(levelInfo, transducerType, ref hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle);
        }
    }
}
