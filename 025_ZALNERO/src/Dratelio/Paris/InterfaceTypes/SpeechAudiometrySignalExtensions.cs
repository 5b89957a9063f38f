/*
 * Decides whether two speech signal kinds can be used together, and whether a signal is one of the
 * wave kinds.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
    static internal class SpeechAudiometrySignalExtensions
    {
        internal static bool IsCompatibleWith(
            this SpeechAudiometrySignal speechAudiometrySignal,
            SpeechAudiometrySignal otherSpeechAudiometrySignal)
        {
            if (speechAudiometrySignal == otherSpeechAudiometrySignal)
            {
                return true;
            }

            // Noise pairs with anything, so Noise with WavePrimary is compatible.
            if (SpeechAudiometrySignal.Noise == speechAudiometrySignal
                || SpeechAudiometrySignal.Noise == otherSpeechAudiometrySignal)
            {
                return true;
            }

            // WavePrimary and WaveSecondary are compatible with each other. Two different signals
            // that are neither wave nor noise are not compatible.
            return IsWave(speechAudiometrySignal) && IsWave(otherSpeechAudiometrySignal);
        }

        public static bool IsWave(this SpeechAudiometrySignal speechAudiometrySignal)
        {
            return SpeechAudiometrySignal.WavePrimary == speechAudiometrySignal
                || SpeechAudiometrySignal.WaveSecondary == speechAudiometrySignal;
        }

        /// <summary>
        /// Overload for the wrapped enum; it unwraps the value first and then applies the plain
        /// check.
        /// </summary>
        public static bool IsWave(this AppLibEnum<SpeechAudiometrySignal> speechAudiometrySignal)
        {
            return speechAudiometrySignal.Unwrap().IsWave();
        }
    }
}
