/*
 * Supplies a correction that flattens calibration and level info. CreateNew passes it to
 * OptionalCorrection together with a predicate that is true for the high-threshold bone vibrator
 * signal or any speech signal. The private constructor leaves CreateNew as the only way to build
 * one.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection
{
    class ForceNoSpeechCorrection : IStandardCorrection
    {
        private ForceNoSpeechCorrection() { }
        public static IStandardCorrection CreateNew()
        {
            return new OptionalCorrection(new ForceNoSpeechCorrection(), (type, signalType, frequency) => signalType == SignalType.BoneVibratorHighThreshold || AudiometerStandard.IsSpeechStandard(signalType));
        }

        public CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            var levelLimit = calibrationInfo.MaxLevelSPL;
            // Keeps signal, frequency, filter and MinLevelHL, puts 0 in the fourth and seventh
            // arguments and MaxLevelSPL in the sixth and eighth.
            return new CalibrationInfo(calibrationInfo.Signal, calibrationInfo.Frequency, calibrationInfo.Filter, 0, calibrationInfo.MinLevelHL, levelLimit, 0, levelLimit);
        }

        public LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
        {
            // HL levels pass through with hlToSpl untouched. Otherwise hlToSpl is folded into the
            // level and zeroed for the caller, e.g. level 40 with hlToSpl 7.5 gives 47.5 and
            // hlToSpl 0.
            if (levelMode == LevelMode.HL)
            {
                return levelInfo;
            }

            var correctLevel = levelInfo.Level + hlToSpl;
            hlToSpl = 0;
            return new LevelInfo(levelInfo.SignalType, levelInfo.Frequency, correctLevel);
        }
    }
}
