/*
 * A channel counts as calibrated when it reports at least one calibrated frequency.
 */
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class IChannelExtentions
   {
      public static bool IsCalibrated(this IChannel channel)
      {
         return channel.CalibratedFrequencies.Any();
      }
   }
}
