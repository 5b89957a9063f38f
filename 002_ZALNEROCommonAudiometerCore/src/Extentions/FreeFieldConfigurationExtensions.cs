/*
 * Counts free field speakers from the low 16 bits of the configuration value; a null setup counts
 * as zero speakers.
 */
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class FreeFieldConfigurationExtensions
   {
      public static int SpeakerCount(this IFreeFieldSetup freeFieldSetup)
      {
         return freeFieldSetup == null ? 0 : freeFieldSetup.FreeFieldConfiguration.SpeakerCount();
      }

      public static int SpeakerCount(this FreeFieldConfiguration freeFieldConfiguration)
      {
         // Example: 0x00030002 gives 2.
         return (int)freeFieldConfiguration & 0xFFFF;
      }
   }
}
