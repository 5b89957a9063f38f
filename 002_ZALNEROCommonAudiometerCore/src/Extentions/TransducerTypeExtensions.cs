/*
 * Classifies transducers as bone or free field, reads a transducer from an XML element, and
 * decides which filter a transducer accepts for a signal.
 */
using System.Xml;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.XmlTools;
using FilterType = ZALNERO.Common.HardwareControl.Audiometer.FilterType;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class TransducerTypeExtensions
   {
      public static bool IsBone(this TransducerType transducerType)
      {
         switch(transducerType)
         {
            case TransducerType.BC:
            case TransducerType.MHC:
            case TransducerType.B71BModell1:
            case TransducerType.B71BModell2:
            case TransducerType.B71BModell3:
            case TransducerType.B71BModell4:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Only these three transducers count as free field.
      /// </summary>
      public static bool IsFreeField(this TransducerType transducerType)
      {
         switch(transducerType)
         {
            case TransducerType.BEKAFonoField:
            case TransducerType.BEKAFonoFeldMask:
            case TransducerType.FreeFieldXXXDetail:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Reads the Name attribute as a transducer, with HDA200 given as the fallback value.
      /// </summary>
      internal static TransducerType ReadAsTransducer(this XmlElement transducerElement)
      {
         return transducerElement.ReadAttribute("Name", TransducerType.HDA200);
      }

      /// <summary>
      /// Returns whether a filter is allowed for a transducer and signal. For the listed
      /// transducers the signal is first reduced with GetCalibrationSignal, so an unlisted signal
      /// type throws there.
      /// </summary>
      public static bool GetSupportsFilter(this TransducerType transducerType, SignalType signalType, FilterType filterType)
      {
         switch(transducerType)
         {
            case TransducerType.TDH39:
            case TransducerType.DD45:
            case TransducerType.DD450:
            case TransducerType.BEKA:
            case TransducerType.Telefon:
            case TransducerType.ER3A:
            case TransducerType.DB150:
            case TransducerType.DB150Mittellohr:
            case TransducerType.TDH49:
            case TransducerType.TDH50:
            case TransducerType.IP30:
               // For these transducers, the tone and noise calibration families accept only L1000,
               // and the rest, such as UserDefinedSignal or BroadBand, accept any filter. Example:
               // TDH39 with Warble maps to SinusTone and allows only L1000.
               switch(signalType.GetCalibrationSignal())
               {
                  case SignalType.SinusTone:
                  case SignalType.NarrowBand:
                  case SignalType.WhiteNoise:
                  case SignalType.BatchTest:
                  case SignalType.TenHzSineWaveModulatedNoise:
                     return filterType == FilterType.L1000;
                  default:
                     return true;
               }
            default:
               // Every other transducer, for example HDA200, accepts only the Standard filter
               // whatever the signal.
               return filterType == FilterType.Standard;
         }
      }
   }
}
