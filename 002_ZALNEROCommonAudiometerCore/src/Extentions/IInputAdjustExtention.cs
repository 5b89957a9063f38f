/*
 * Writes a signal type's stored input adjustment back with its own value and returns that value.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class IInputAdjustExtention
   {
      /// <summary>
      /// Handles a small calibration mistake. There are channel where the actual generator level is not reset to zero dB.
      /// This extension sets the given <see cref="SignalType"/> of the <see cref="IInputAdjust"/> <see cref="IInputAdjust.Adjustment"/>
      /// to the given value again and return the sored value.
      /// </summary>
      public static double UpdateAdjustment(this IInputAdjust inputAdjust, SignalType signalType)
      {
         double adjustment = inputAdjust.GetAdjustment(signalType);
         // The read comes first, so SetAdjustment receives exactly the number already stored,
         // which is also the number returned.
         inputAdjust.SetAdjustment(signalType, adjustment);
         return adjustment;
      }
   }
}
