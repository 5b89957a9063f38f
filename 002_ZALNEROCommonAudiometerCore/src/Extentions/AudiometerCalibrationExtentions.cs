/*
 * Finds a transducer's default filter: it takes the filter of the first 1000 Hz sine tone entry
 * among the standard's calibration entries, using free field mode None and angle 0.
 */
using System.Linq;

using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class AudiometerCalibrationExtentions
   {
      public static FilterType GetDefaultFilterType(this IAudiometerCalibration audiometerCalibration, TransducerType transducerType)
      {
         return
         (
            from calibrationInfo in audiometerCalibration.Standard.GetCalibrationInfo(transducerType, FreeFieldMode.None, 0)
            where calibrationInfo.Frequency == 1000
            where calibrationInfo.Signal == SignalType.SinusTone
            select calibrationInfo
         ).FirstOrDefault().Filter;
      }
   }
}
