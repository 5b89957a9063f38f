/*
 * Null-tolerant helpers around CalibrationData: each returns null or does nothing for a null
 * input, so callers need no null check of their own.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
    #region Using

    using System;

    #endregion

    internal static class CalibrationDataExtentions
    {
        #region Public Methods

        /// <summary>
        /// Same arithmetic as CorrectData but on a new object, leaving the source untouched; for
        /// example MaxHL 120 with correction 2.5 becomes Floor(117.5) = 117 in the copy.
        /// </summary>
        public static CalibrationData SafeCorrectData(this CalibrationData calibrationData, double correction)
        {
            if (calibrationData == null)
            {
                return null;
            }
            return new CalibrationData
                       {
                           HLtoSPL = calibrationData.HLtoSPL + correction,
                           MaxHL = Math.Floor(calibrationData.MaxHL - correction),
                           MinHL = calibrationData.MinHL,
                           MaxSPL = calibrationData.MaxSPL,
                           MinSPL = calibrationData.MinSPL
                       };
        }

        /// <summary>
        /// Mutates the given object, so every other holder of that reference sees the correction
        /// too.
        /// </summary>
        public static void SafeCorrectDataInPlace(this CalibrationData calibrationData, double correction)
        {
            if (calibrationData == null)
            {
                return;
            }
            calibrationData.CorrectData(correction);
        }
        
        /// <summary>
        /// Copies all five fields into a new object, so later in-place corrections on the copy do
        /// not reach the original.
        /// </summary>
        public static CalibrationData SafeClone(this CalibrationData calibrationData)
        {
            if (calibrationData == null)
            {
                return null;
            }
            return new CalibrationData
            {
                HLtoSPL = calibrationData.HLtoSPL,
                MaxHL = calibrationData.MaxHL,
                MinHL = calibrationData.MinHL,
                MaxSPL = calibrationData.MaxSPL,
                MinSPL = calibrationData.MinSPL
            };
        }

        #endregion
    }
}
