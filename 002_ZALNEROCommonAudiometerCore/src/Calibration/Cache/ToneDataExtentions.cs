/*
 * Applies a correction value to the one calibration entry of a ToneData that an XML calibration
 * element points at, chosen by the element's SignalType attribute and, for Tone and NarrowBand, by
 * the frequency index read from the element.
 */
using System.Xml;

using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
   internal static class ToneDataExtentions
   {
      public static void SafeCorrectDataInPlace(this ToneData toneData, XmlElement calibrationElement, double correction)
      {
         // A null ToneData is skipped silently, before the element is read at all.
         if(toneData == null)
         {
            return;
         }

         var index = FrequenciesHelper.ReadIndex(calibrationElement);
         var signalType = calibrationElement.GetAttribute("SignalType");

         // Any SignalType text other than these four matches no case, so nothing is corrected.
         switch(signalType)
         {
            case "Tone":
               toneData.Tone[index].SafeCorrectDataInPlace(correction);
               break;
            case "NarrowBand":
               toneData.NarrowBand[index].SafeCorrectDataInPlace(correction);
               break;
            case "WhiteNoise":
               toneData.WhiteNoise.SafeCorrectDataInPlace(correction);
               break;
            case "TenNoise":
               toneData.TenNoise.SafeCorrectDataInPlace(correction);
               break;
         }
      }
   }
}
