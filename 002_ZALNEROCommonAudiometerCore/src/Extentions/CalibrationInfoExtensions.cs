/*
 * Converts a level to sound pressure level using a calibration entry's HL-to-SPL conversion value.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class CalibrationInfoExtensions
   {
      /// <summary>
      /// calculate the spl level acoording calibration info and HL--&gt;SPL conversion, if levelmode is HearingLevel
      /// </summary>
      /// <param name="calibrationInfo">Calibration info with corrected reference level and filter information</param>
      /// <param name="level">level</param>
      /// <param name="levelMode">Hearing or SPL</param>
      /// <returns>The SPL value</returns>
      public static double GetSplLevel(this CalibrationInfo calibrationInfo, double level, LevelMode levelMode)
      {
         // Any mode other than HearingLevel is returned unchanged; for HearingLevel the conversion
         // is added, so 20 with a conversion of 7.5 gives 27.5.
         if(levelMode != LevelMode.HearingLevel)
         {
            return level;
         }

         return level + calibrationInfo.HlSplConversion;
      }
   }
}
