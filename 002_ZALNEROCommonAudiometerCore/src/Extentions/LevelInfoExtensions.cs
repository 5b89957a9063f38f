/*
 * Copies a LevelInfo with the same signal type and frequency but a new level value.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   internal static class LevelInfoExtensions
   {
      public static LevelInfo NewLevel(this LevelInfo levelInfo, double level)
      {
         return new LevelInfo(levelInfo.SignalType, levelInfo.Frequency, level);
      }
   }
}
