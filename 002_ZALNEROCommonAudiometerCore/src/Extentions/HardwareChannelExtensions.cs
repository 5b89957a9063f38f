/*
 * Looks up the audiometer standard entry that matches a channel's current settings.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class HardwareChannelExtensions
   {
      public static CalibrationInfo GetCurrentCalibrationInfo(this IHardwareChannel hardwareChannel, IGeneralHardware generalHardware)
      {
         var audiometerStandard = generalHardware.GetInterface<IAudiometerStandard>();
         var calibrationSetup = generalHardware.GetInterface<ICalibrationSetup>();
         var channel = hardwareChannel as HardwareChannel;

         // Signal, transducer and frequency come from the interface. Filter and free field mode
         // come from the channel cast to HardwareChannel. The angle comes from the calibration
         // setup's free field setup for the channel's output.
         return audiometerStandard.GetAudiometerStandardValue(hardwareChannel.SignalType, hardwareChannel.TransducerType, hardwareChannel.Frequency, channel.GetCalibrationFilter(), channel.GetFreeFieldMode(), calibrationSetup.FreeFieldSetup.GetFreeFieldAngle(hardwareChannel.Output));
      }
   }
}
