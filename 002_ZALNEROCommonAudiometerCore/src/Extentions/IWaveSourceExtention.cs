/*
 * Fills a buffer from a wave source and zeroes the rest up to the given length, returning false
 * when the source fell short; a null source reads as zero samples.
 */
using System;

using ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   internal static class IWaveSourceExtention
   {
      public static bool SafeRead(this IWaveSource waveSource, short[] buffer, int length)
      {
         var waveLength = waveSource == null ? 0 : waveSource.Read(buffer);

         var sine = length - waveLength;

         if(sine > 0)
         {
            Array.Clear(buffer, waveLength, sine);
            return false;
         }
         return true;
      }
   }
}
