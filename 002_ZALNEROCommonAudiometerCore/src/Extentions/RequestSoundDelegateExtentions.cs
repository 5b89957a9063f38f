/*
 * Asks the sound callback to fill a buffer, or, when no callback is set, passes the buffer to
 * SetToZero instead.
 */
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class RequestSoundDelegateExtentions
   {
      public static void SafeRequestSound(this RequestSoundDelegate requestSound, byte[] buffer)
      {
         if(requestSound != null)
         {
            requestSound(buffer);
         }
         else
         {
            buffer.SetToZero();
         }
      }
   }
}
