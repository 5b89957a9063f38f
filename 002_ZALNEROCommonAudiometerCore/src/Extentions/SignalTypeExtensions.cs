/*
 * Sorts signal types into overlapping groups and maps each signal to the signal type its
 * calibration is stored under. The groups overlap: NarrowBand and GroupModulatedTone, for example,
 * are frequency dependent, tone standard and noise at once. Every predicate returns false for
 * values it does not list, except IsSpeechStandard, which returns true for them.
 */
using System;

using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Extentions
{
   public static class SignalTypeExtensions
   {
      /// <summary>
      /// All frequency dependend signal typesSignalType.SinusTone, SignalType.Warble, SignalType.NarrowBand, SignalType.GroupModulatedTone,
      /// </summary>
      public static bool IsFrequencyDependent(this SignalType signalType)
      {
         // Only these four tone-like signals vary with frequency; WhiteNoise and
         // TenHzSineWaveModulatedNoise do not.
         switch(signalType)
         {
            case SignalType.SinusTone:
            case SignalType.Warble:
            case SignalType.NarrowBand:
            case SignalType.GroupModulatedTone:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Signals covered by the tone standard: the four frequency-dependent ones plus WhiteNoise
      /// and TenHzSineWaveModulatedNoise.
      /// </summary>
      public static bool IsToneStandard(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.SinusTone:
            case SignalType.Warble:
            case SignalType.NarrowBand:
            case SignalType.WhiteNoise:
            case SignalType.TenHzSineWaveModulatedNoise:
            case SignalType.GroupModulatedTone:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// BroadBand and WhiteNoiseSpeech count as noise here, although neither belongs to the tone
      /// standard.
      /// </summary>
      public static bool IsNoise(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.NarrowBand:
            case SignalType.WhiteNoise:
            case SignalType.BroadBand:
            case SignalType.TenHzSineWaveModulatedNoise:
            case SignalType.WhiteNoiseSpeech:
            case SignalType.GroupModulatedTone:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Includes the digital signals and UserDefinedSignal as well as the analogue ones; BatchTest
      /// is not a speech signal.
      /// </summary>
      public static bool IsSpeechSignal(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.Pure12:
            case SignalType.FreeField12:
            case SignalType.PureSpeechPlay:
            case SignalType.PureSpeechGong:
            case SignalType.DigSpeechPlay:
            case SignalType.DigSpeechGong:
            case SignalType.SpeechInNoise:
            case SignalType.UserDefinedSignal:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Signals played from wave data; TenHzSineWaveModulatedNoise is in this set although it also
      /// counts as noise.
      /// </summary>
      public static bool IsWave(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.UserDefinedSignal:
            case SignalType.DigSpeechPlay:
            case SignalType.BatchTest:
            case SignalType.TenHzSineWaveModulatedNoise:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Returns false for the tone standard signals and WhiteNoiseSpeech and true for everything
      /// else, so None, BroadBand and BatchTest count as speech standard along with all speech
      /// signals.
      /// </summary>
      public static bool IsSpeechStandard(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.SinusTone:
            case SignalType.Warble:
            case SignalType.NarrowBand:
            case SignalType.WhiteNoise:
            case SignalType.TenHzSineWaveModulatedNoise:
            case SignalType.WhiteNoiseSpeech:
            case SignalType.GroupModulatedTone:
               return false;
            default:
               return true;
         }
      }

      /// <summary>
      /// Open set analog speech signals
      /// </summary>
      public static bool IsAnalogeSpeech(this SignalType signal)
      {
         // Differs from IsSpeechSignal by leaving out DigSpeechPlay and UserDefinedSignal while
         // keeping DigSpeechGong.
         switch(signal)
         {
            case SignalType.Pure12:
            case SignalType.PureSpeechPlay:
            case SignalType.PureSpeechGong:
            case SignalType.SpeechInNoise:
            case SignalType.FreeField12:
            case SignalType.DigSpeechGong:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Collapses each signal onto the one its calibration is stored under, for example Warble to
      /// SinusTone, WhiteNoiseSpeech to WhiteNoise and every speech signal to UserDefinedSignal.
      /// Any value not listed throws ArgumentOutOfRangeException.
      /// </summary>
      internal static SignalType GetCalibrationSignal(this SignalType signalType)
      {
         switch(signalType)
         {
            case SignalType.None: return SignalType.None;
            case SignalType.Off: return SignalType.Off;
            case SignalType.SinusTone:
            case SignalType.Warble:
            case SignalType.GroupModulatedTone:
               return SignalType.SinusTone;
            case SignalType.NarrowBand: return SignalType.NarrowBand;
            case SignalType.WhiteNoise:
            case SignalType.WhiteNoiseSpeech:
               return SignalType.WhiteNoise;
            case SignalType.BroadBand:
               return SignalType.BroadBand;
            case SignalType.UserDefinedSignal:
            case SignalType.Pure12:
            case SignalType.PureSpeechPlay:
            case SignalType.PureSpeechGong:
            case SignalType.FreeField12:
            case SignalType.DigSpeechPlay:
            case SignalType.DigSpeechGong:
            case SignalType.SpeechInNoise:
               return SignalType.UserDefinedSignal;
            case SignalType.TenHzSineWaveModulatedNoise: return SignalType.TenHzSineWaveModulatedNoise;
            case SignalType.BatchTest: return SignalType.BatchTest;
            default:
               throw new ArgumentOutOfRangeException(nameof(signalType));
         }
      }
   }
}
