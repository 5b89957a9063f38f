/*
 * Applies a correction only to the values for which the condition, given the transducer type,
 * signal and frequency, holds; other values pass unchanged.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection
{
    internal class OptionalCorrection : IStandardCorrection
    {
        private readonly IStandardCorrection correction;
        /// <summary>
        /// The condition gets the transducer type passed to each method, plus the signal and
        /// frequency read from the value being corrected, so one predicate can cover both
        /// calibration entries and level entries.
        /// </summary>
        private readonly Func<TransducerType, SignalType, int, bool> condition;

        public OptionalCorrection(IStandardCorrection correction, Func<TransducerType, SignalType, int, bool> condition)
        {
            this.correction = correction;
            this.condition = condition;
        }

        public CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            // When the condition is false, the same CalibrationInfo instance is returned
            // untouched.
            return condition(transducerType, calibrationInfo.Signal, calibrationInfo.Frequency)
                ? correction.CorrectCalibrationInfo(calibrationInfo, transducerType, freeFieldMode, freeFieldAngle)
                : calibrationInfo;
        }

        public LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            // Only the wrapped correction can change hlToSpl; when the condition is false, the
            // conversion stays as passed in, so the corrections after this one see it unchanged.
            return condition(transducerType, levelInfo.SignalType, levelInfo.Frequency)
                ? correction.CorrectLevelInfo(levelInfo, transducerType, ref hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle)
                : levelInfo;
        }
    }
}
