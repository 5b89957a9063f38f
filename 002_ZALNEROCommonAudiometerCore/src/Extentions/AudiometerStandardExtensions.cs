/*
 * Gives a standard's non-free-field calibration entries for one transducer, leaving out
 * WhiteNoiseSpeech entries.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class AudiometerStandardExtensions
   {
      /// <summary>
      /// Returns Current suitable standard informations for an given transducer.
      /// All informations are without <see cref="SignalType.WhiteNoiseSpeech"/>.
      /// </summary>
      public static IEnumerable<CalibrationInfo> GetCalibrationInfoNoWhiteNoiseSpeech(this IAudiometerStandard standard, TransducerType transducerType)
      {
         var standardInfo = standard.GetCalibrationInfo(transducerType, FreeFieldMode.None, 0);

         // The filter is lazy: entries are tested only when the caller enumerates, and each
         // enumeration tests the fetched list again.
         return standardInfo.Where(info => info.Signal != SignalType.WhiteNoiseSpeech);
      }
   }
}
