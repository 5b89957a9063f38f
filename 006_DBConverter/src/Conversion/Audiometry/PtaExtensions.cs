/*
 * Computes per-ear pure-tone averages from tone audiometry results. For each side, it takes the
 * first air-conduction tone and averages that tone's heard thresholds at the requested
 * frequencies. Only the two phone values are filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBConverter.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DBResources = DBConverter.Properties.Resources;
using DRATELIO.SybeNo.Class;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// Provides extension methods for pure tone averages related classes.
    /// </summary>
    internal static class PtaExtensions
    {
        #region methods

        /// <summary>
        /// Gets the calculated pure tone averages (<see cref="PureToneAverages"/>).
        /// </summary>
        /// <param name="tones">The tones from which the pure tone averages (<see cref="PureToneAverages"/>) are calculated.</param>
        /// <param name="ptaFrequencies">The pta frequencies.</param>
        internal static PureToneAverages GetCalculatedPureToneAverages(this IList<Tone> tones, IReadOnlyList<int> ptaFrequencies)
        {
            // A list that IsNullOrEmpty reports as empty gives PureToneAverages.Null rather than
            // an object with null values.
            if (!tones.IsNullOrEmpty())
            {
                var pureToneAverage = new PureToneAverages
                {
                    PhoneLeft = CalculatePhonePtaValue(EarSide.Left, ptaFrequencies, tones),
                    PhoneRight = CalculatePhonePtaValue(EarSide.Right, ptaFrequencies, tones),
                };
                return pureToneAverage;
            }

            return PureToneAverages.Null;
        }

        /// <summary>
        /// Calculates the phone pta value.
        /// </summary>
        /// <param name="earSide">The ear side.</param>
        /// <param name="ptaFrequencies">The pta frequencies.</param>
        /// <param name="tones">The tones, which eventually contains the needed thresholds.</param>
        private static int? CalculatePhonePtaValue(EarSide earSide, IReadOnlyList<int> ptaFrequencies, IList<Tone> tones)
        {
            // Only the first AC tone for the side is used, and any further AC tones for that side
            // are ignored.
            var currentTone = tones.FirstOrDefault(t => earSide == t.EarSide && ConductionTypes.AC == t.ConductionTypes);
            if (currentTone != null)
            {
                var intensities = GetPtaIntensities(ptaFrequencies, currentTone);
                if (!intensities.Any())
                {
                    // With no qualifying threshold the result is null rather than 0.
                    return null;
                }
                // Midpoints round away from zero: 20 and 25 average to 22.5 and give 23, while an
                // average of -2.5 gives -3.
                return (int)Math.Round(intensities.Average(), MidpointRounding.AwayFromZero);
            }

            return null;
        }

        /// <summary>
        /// Gets the pta intensities.
        /// </summary>
        /// <param name="ptaFrequencies">The pta frequencies.</param>
        /// <param name="tone">The tone.</param>
        private static IList<int> GetPtaIntensities(IReadOnlyList<int> ptaFrequencies, Tone tone)
        {
            // Each matching threshold counts once, so a frequency listed twice in the tone weighs
            // twice in the average.
            return tone.Thresholds.Where(t => ptaFrequencies.Contains(t.Frequency)
                && ToneAudiometryStatus.Heard == t.Status //so far only the measured frequencies are included in the pta
                && t.Intensity != null).Select(t => (int)t.Intensity).ToList();
        }

        #endregion methods
    }
}
