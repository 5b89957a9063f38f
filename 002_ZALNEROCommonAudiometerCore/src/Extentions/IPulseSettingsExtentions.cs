/*
 * A pulse presentation counts as multi-pulse only for OneSuspended and ThreeSuspended; every other
 * presentation gives false.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class IPulseSettingsExtentions
   {
      public static bool IsMultiPulse(this IPulseSettings pulseSettings)
      {
         return pulseSettings.PulsePresentation == PulsePresentation.OneSuspended ||
                pulseSettings.PulsePresentation == PulsePresentation.ThreeSuspended;
      }
   }
}
