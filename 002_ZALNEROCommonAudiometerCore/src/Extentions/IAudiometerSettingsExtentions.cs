/*
 * An output counts as calibrated for a signal and filter when the settings report at least one
 * calibrated frequency for it.
 */
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class IAudiometerSettingsExtentions
   {
      public static bool IsCalibrated(this IAudiometerSettings audiometerSettings, OutputTransducer output, SignalType signalType, FilterType filterType)
      {
         return audiometerSettings.GetCalibratedFrequencies(output, signalType, filterType).Any();
      }
   }
}
