/*
 * Maps the noise-type enums of speech tests and tone tests to the shared Signal enum. A value
 * outside the listed cases throws ArgumentOutOfRangeException instead of falling back to a
 * default.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using Dratelio.Common.Communication;
using System;

namespace Dratelio.Paris.InterfaceTypes
{
    public static class SpeechNoiseTypeExtensions
    {
        public static Signal ToSignal(this SpeechNoiseType speechNoiseType) =>
            speechNoiseType switch
            {
                SpeechNoiseType.White => Signal.WhiteNoise,
                SpeechNoiseType.Speech => Signal.SpeechNoise,
                _ => throw new ArgumentOutOfRangeException(
                    nameof(speechNoiseType),
                    "Unsupported speech noise type.")
            };
    }
    
    public static class ToneNoiseTypeExtensions
    {
        /// <summary>
        /// Tone noise can become WhiteNoise or NarrowBandNoise. Speech noise has no narrow-band
        /// case and maps to SpeechNoise instead.
        /// </summary>
        public static Signal ToSignal(this ToneNoiseType toneNoiseType) =>
            toneNoiseType switch
            {
                ToneNoiseType.White => Signal.WhiteNoise,
                ToneNoiseType.NarrowBand => Signal.NarrowBandNoise,
                _ => throw new ArgumentOutOfRangeException(
                    nameof(toneNoiseType),
                    "Unsupported tone noise type.")
            };

        /// <summary>
        /// Unwraps the stored value and then uses the plain mapping, so an unlisted value throws
        /// the same exception.
        /// </summary>
        public static Signal ToSignal(this AppLibEnum<ToneNoiseType> toneNoiseType) => toneNoiseType.Unwrap().ToSignal();
    }
}
