/*
 * Translates the shared Signal value into the narrower signal and noise kinds used by tone and
 * speech audiometry, and tells whether a signal may be pulsed. The ToXAudiometrySignal methods
 * collapse each noise signal into a single Noise kind, and the matching ToXNoiseType method
 * recovers which noise it was, so a caller that needs both passes the same signal to the pair. A
 * signal outside a method's cases throws ArgumentOutOfRangeException instead of returning a
 * default. The AppLibEnum overloads unwrap the value and delegate, so both forms map the same way.
 */
using System;
using ZALNERO.Common;

namespace Dratelio.Paris.InterfaceTypes
{
  public static class SignalExtensions
  {
    /// <summary>
    /// True only for Tone and PediatricNoise; every other signal returns false, including
    /// WhiteNoise and NarrowBandNoise.
    /// </summary>
    public static bool CanBePulsed(this Signal signal)
    {
      switch (signal)
      {
        case Signal.Tone:
        case Signal.PediatricNoise:
          {
            return true;
          }
        default:
          {
            return false;
          }
      }
    }

    public static ToneAudiometrySignal ToToneAudiometrySignal(this Signal signal)
    {
      switch (signal)
      {
        case Signal.Tone:
          {
            return ToneAudiometrySignal.Tone;
          }
        // Both noises fall through to Noise, so the result alone cannot tell them apart.
        case Signal.WhiteNoise:
        case Signal.NarrowBandNoise:
          {
            return ToneAudiometrySignal.Noise;
          }
        case Signal.PediatricNoise:
          {
            return ToneAudiometrySignal.PediatricNoise;
          }
        default:
          {
            throw new ArgumentOutOfRangeException("signal", "unsupported signal: " + signal.ToString());
          }
      }
    }

    public static ToneAudiometrySignal ToToneAudiometrySignal(this Common.Communication.AppLibEnum<Paris.InterfaceTypes.Signal> signal)
    {
      return signal.Unwrap().ToToneAudiometrySignal();
    }

    /// <summary>
    /// Accepts only the two noises that ToToneAudiometrySignal turns into Noise; Tone and
    /// PediatricNoise throw, so call this only once the audiometry signal is known to be Noise.
    /// </summary>
    public static ToneNoiseType ToToneNoiseType(this Signal signal)
    {
      switch (signal)
      {
        case Signal.WhiteNoise:
          {
            return ToneNoiseType.White;
          }
        case Signal.NarrowBandNoise:
          {
            return ToneNoiseType.NarrowBand;
          }
        default:
          {
            throw new ArgumentOutOfRangeException("signal", "Unsupported signal.");
          }
      }
    }

    public static ToneNoiseType ToToneNoiseType(this Common.Communication.AppLibEnum<Dratelio.Paris.InterfaceTypes.Signal> signal)
    {
      return signal.Unwrap().ToToneNoiseType();
    }

    public static SpeechAudiometrySignal ToSpeechAudiometrySignal(this Signal signal)
    {
      switch (signal)
      {
        case Signal.Microphone:
          {
            return SpeechAudiometrySignal.Microphone;
          }
        case Signal.Auxiliary1:
          {
            return SpeechAudiometrySignal.Aux1;
          }
        case Signal.Auxiliary2:
          {
            return SpeechAudiometrySignal.Aux2;
          }
        case Signal.WaveFilePrimary:
          {
            return SpeechAudiometrySignal.WavePrimary;
          }
        case Signal.WaveFileSecondary:
          {
            return SpeechAudiometrySignal.WaveSecondary;
          }
        // WhiteNoise is accepted by both the tone and speech mappings, while SpeechNoise is
        // accepted here but throws in ToToneAudiometrySignal.
        case Signal.WhiteNoise:
        case Signal.SpeechNoise:
          {
            return SpeechAudiometrySignal.Noise;
          }
        default:
          {
            throw new ArgumentOutOfRangeException("signal", "unsupported signal: " + signal.ToString());
          }
      }
    }

    /// <summary>
    /// Accepts exactly the two signals that ToSpeechAudiometrySignal maps to Noise; NarrowBandNoise
    /// is valid for tone but throws here.
    /// </summary>
    public static SpeechNoiseType ToSpeechNoiseType(this Signal signal)
    {
      switch (signal)
      {
        case Signal.WhiteNoise:
          {
            return SpeechNoiseType.White;
          }
        case Signal.SpeechNoise:
          {
            return SpeechNoiseType.Speech;
          }
        default:
          {
            throw new ArgumentOutOfRangeException("signal", "Unsupported signal.");
          }
      }
    }
  }
}
