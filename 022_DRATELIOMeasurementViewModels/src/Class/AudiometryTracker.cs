/*
 * Turns the audiometry results in a test data object into named string pairs. The base tracker's
 * pairs come first, then one group for each kind of audiometry the measurements report as present.
 * The property is a lazy iterator, so nothing is computed until a caller enumerates it, and the
 * measurements are read again on each enumeration. Most values are distinct items joined with '|',
 * built by private helpers that flatten thresholds or results across all audiometries of one kind.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Class
{
    /// <summary>
    /// Tracker for audiometry measurements
    /// </summary>
    /// <seealso cref="DRATELIO.MeasurementViewModels.Class.BaseMeasurementTracker" />
    public class AudiometryTracker : BaseMeasurementTracker
    {
        private IAudiometryMeasurements AudiometryMeasurements { get; }

        /// <summary>
        /// The base constructor runs first, so a null testData raises ArgumentNullException before
        /// Get is called. ArgumentException follows only when Get returns null.
        /// </summary>
        public AudiometryTracker(ITestData testData)
            : base(testData)
        {
            AudiometryMeasurements = testData.Get<IAudiometryMeasurements>() ?? throw new ArgumentException();
        }

        public override IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                foreach(var property in base.TrackedProperties)
                {
                    yield return property;
                }

                if (AudiometryMeasurements.HasThresholds)
                {
                    // Computed before the ear sides and signal types but yielded after them. An
                    // empty string means no tone frequency key is emitted.
                    string frequencies = GetDistinctFrequencies(AudiometryMeasurements.ToneAudiometries);
                    yield return new Tuple<string, string>("ToneEarSides", GetDistinctEarSides(AudiometryMeasurements.ToneAudiometries));
                    yield return new Tuple<string, string>("ToneSignalTypes", GetDistinctSignalTypes(AudiometryMeasurements.ToneAudiometries));
                    if (!string.IsNullOrEmpty(frequencies))
                    {
                        yield return new Tuple<string, string>("ToneFrequencies", frequencies);
                    }
                }
                if (AudiometryMeasurements.HasPureToneAverages)
                {
                    ConductionTypeLabelProvider labelProvider = new ConductionTypeLabelProvider(AudiometryMeasurements.ToneAudiometries.ToList());
                    // Right is handled before Left, and each side with data gets its own key, such
                    // as "RightPtas".
                    foreach (EarSide earSide in new EarSide[] { EarSide.Right, EarSide.Left })
                    {
                        if (AudiometryMeasurements.PureToneAverages.HasData(earSide))
                        {

                            var ptaStrBuilder = new List<String>();
                            foreach (ConductionTypes type in new ConductionTypes[] { ConductionTypes.Air, ConductionTypes.Bone })
                            {     
                                double? pta = AudiometryMeasurements.PureToneAverages.GetValue(type, earSide);
                                if (pta.HasValue)
                                {
                                    // Entries keep Air before Bone. With an air average of 25 and
                                    // a bone average of 15, the value is the air label, ":25",
                                    // '|', then the bone label and ":15".
                                    ptaStrBuilder.Add($"{labelProvider.GetLabel(type, false)}:{pta}");
                                }
                            }
                            // A side that reports data but has no value for either type still
                            // yields its key, with an empty string.
                            yield return new Tuple<string, string>($"{earSide}Ptas", String.Join("|", ptaStrBuilder));
                        }
                    }
                }
                if (AudiometryMeasurements.HasSisiAudiometry)
                {
                    string frequencies = GetDistinctFrequencies(AudiometryMeasurements.SisiAudiometries);
                    yield return new Tuple<string, string>("SisiEarSides", GetDistinctEarSides(AudiometryMeasurements.SisiAudiometries));
                    if (!string.IsNullOrEmpty(frequencies))
                    {
                        yield return new Tuple<string, string>("SisiFrequencies", frequencies);
                    }
                }
                if (AudiometryMeasurements.HasToneDecayAudiometry)
                {
                    yield return new Tuple<string, string>("ToneDecayFrequencies", string.Join("|", AudiometryMeasurements.ToneDecayAudiometries.Select(t => t.Frequency).Distinct()));
                    // Results are not made distinct: there is one entry per tone decay audiometry,
                    // in enumeration order.
                    yield return new Tuple<string, string>("ToneDecayResults", AudiometryMeasurements.ToneDecayAudiometries.Select(t => t.Result).StringJoin("|"));
                }
                if (AudiometryMeasurements.HasAblbAudiometry)
                {
                    yield return new Tuple<string, string>("AblbFrequencies", string.Join("|", AudiometryMeasurements.AblbAudiometries.Select(t => t.Frequency).Distinct()));
                    // Counts keep duplicates, one per audiometry, so two audiometries with three
                    // pairs each give "3|3".
                    yield return new Tuple<string, string>("AblbPairCounts", string.Join("|", AudiometryMeasurements.AblbAudiometries.Select(t => t.IntensityPairs.Length)));
                }
                if (AudiometryMeasurements.HasMlbAudiometry)
                {
                    // Pairs from all audiometries are flattened. A comma joins the two frequencies
                    // of a pair and '|' separates pairs, so pairs (500,1000), (500,1000) and
                    // (1000,2000) give "500,1000|1000,2000".
                    yield return new Tuple<string, string>("MlbFrequencyPairs", string.Join("|", AudiometryMeasurements.MlbAudiometries.SelectMany(a => a.ThresholdPairs).Select(p => $"{p.Frequency1},{p.Frequency2}").Distinct()));
                    yield return new Tuple<string, string>("MlbPairCounts", string.Join("|", AudiometryMeasurements.MlbAudiometries.Select(a => a.ThresholdPairs.Length)));
                }
                if (AudiometryMeasurements.HasLangenbeckAudiometry)
                {
                    string frequencies = GetDistinctFrequencies(AudiometryMeasurements.LangenbeckAudiometries);
                    yield return new Tuple<string, string>("LangenbeckEarSides", GetDistinctEarSides(AudiometryMeasurements.LangenbeckAudiometries));
                    yield return new Tuple<string, string>("LangenbeckSignalTypes", GetDistinctSignalTypes(AudiometryMeasurements.LangenbeckAudiometries));
                    if (!string.IsNullOrEmpty(frequencies))
                    {
                        yield return new Tuple<string, string>("LangenbeckFrequencies", frequencies);
                    }
                }
                if (AudiometryMeasurements.HasSpeechAudiometry)
                {
                    yield return new Tuple<string, string>("SpeechDisplayType", AudiometryMeasurements.DisplayType.ToString());
                    // Only the first speech audiometry's level unit is reported.
                    yield return new Tuple<string, string>("SpeechLevelUnit", AudiometryMeasurements.SpeechAudiometries.First().LevelUnit.ToString());
                }
                if (AudiometryMeasurements.HasQuickSinAudiometry)
                {
                    yield return new Tuple<string, string>("QuickSinEarSides", GetDistinctEarSides(AudiometryMeasurements.QuickSinAudiometries));
                }
                yield break;
            }
        }

        private string GetDistinctSignalTypes(IEnumerable<Tone> tones)
        {
            // Signal types of every threshold across all tones, with duplicates dropped in
            // first-seen order, then passed to StringJoin with '|'.
            return tones.SelectMany(a => a.Thresholds.Select(t => t.SignalType)).Distinct().StringJoin("|");
        }

        private string GetDistinctFrequencies(IEnumerable<Tone> tones)
        {
            // Distinct keeps first occurrences, so threshold frequencies 500, 1000, 500 yield
            // "500|1000". The Langenbeck audiometries also go through this overload.
            return string.Join("|", tones.SelectMany(a => a.Thresholds.Select(t => t.Frequency)).Distinct());
        }

        private string GetDistinctFrequencies(IEnumerable<Sisi> sisis)
        {
            // Same as the tone overload, but it reads the Sisi results instead of thresholds.
            return string.Join("|", sisis.SelectMany(a => a.Results.Select(t => t.Frequency)).Distinct());
        }

        private string GetDistinctEarSides(IEnumerable<AudiometryBase> audiometries)
        {
            // Takes any sequence of AudiometryBase, which lets the tone, Sisi, Langenbeck and
            // QuickSin lists share it.
            return audiometries.Select(a => a.EarSide).Distinct().StringJoin("|");
        }
    }
}
