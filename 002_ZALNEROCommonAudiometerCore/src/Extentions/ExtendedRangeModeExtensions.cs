/*
 * Maps an extended range mode to an absolute maximum level: Normal gives 110 and every other mode
 * gives 130.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   internal static class ExtendedRangeModeExtensions
   {
      internal static int GetAbsoluteMax(this ExtendedRangeMode extendedRangeMode)
      {
         switch(extendedRangeMode)
         {
            case ExtendedRangeMode.Normal: return 110;
            default: return 130;
         }
      }
   }
}
