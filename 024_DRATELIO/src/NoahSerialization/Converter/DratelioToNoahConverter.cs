/*
 * Turns a measurement set into a Noah XML object. Convert picks a builder by the runtime interface
 * of the measurements, builds either an audiometric standard or an impedance complete measurement,
 * and casts the result to T through object. Each builder starts with an empty target. For each
 * test kind whose Has flag is set, it creates the matching converter and copies that converter's
 * output onto the target, so skipped kinds leave their property at its default. In the impedance
 * builder, tympanograms must be filled before reflexes because the reflex converter reads the
 * first tympanogram, and reflex decays are appended to the same ReflexTest array after the
 * acoustic reflexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.NoahSerialization.Converter.Audiometry;
using DRATELIO.NoahSerialization.Converter.Impedance;

namespace DRATELIO.NoahSerialization.Converter
{
    /// <summary>
    /// T must be the type built for the kind of measurements passed. For example,
    /// DratelioToNoahConverter&lt;HIMSAAudiometricStandard&gt; given impedance measurements fails
    /// with InvalidCastException at the cast.
    /// </summary>
    public class DratelioToNoahConverter<T>
    {
        public T Convert(IMeasurements measurements)
        {
            switch (measurements)
            {
                // If an object implements both interfaces, the audiometry case wins because it is
                // tested first.
                case IAudiometryMeasurements audiometryMeasurements:
                    return (T)(object)GetAudiometricStandard(audiometryMeasurements);
                case IImpedanceMeasurements impedanceMeasurements:
                    return (T)(object)GetAcousticImpedanceCompleteMeasurement(impedanceMeasurements);
                default:
                    // Null measurements also end up here, since type patterns never match null.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private AcousticImpedanceCompleteMeasurement GetAcousticImpedanceCompleteMeasurement(IImpedanceMeasurements impedanceMeasurements)
        {
            var acousticImpedanceCompleteMeasurement = new AcousticImpedanceCompleteMeasurement();

            if (impedanceMeasurements.HasTympanometry)
            {
                var tympanogramConverter = new TympanogramConverter(impedanceMeasurements.Tympanograms);
                acousticImpedanceCompleteMeasurement.TympanogramTest = tympanogramConverter.GetTympanogramTestList().ToArray();
            }

            if (impedanceMeasurements.HasReflexes)
            {
                // The reflex converter takes its canal volume and pressure from the first
                // tympanogram. Without tympanometry, TympanogramTest is still null and the ?.
                // passes null, so the reflexes fall back to the converter's default canal volume.
                var acousticReflexConverter =
                    new AcousticReflexConverter(impedanceMeasurements.Reflexes,
                        acousticImpedanceCompleteMeasurement.TympanogramTest?.FirstOrDefault());
                acousticImpedanceCompleteMeasurement.ReflexTest = acousticReflexConverter.GetAcousticReflexList().ToArray();
            }

            if (impedanceMeasurements.HasEtfIntact)
            {
                // Only the first intact-eardrum result is kept; if the converter yields none, the
                // property stays null.
                var intactConverter = new EustachianTubeFunctionIntactConverter(impedanceMeasurements.Etf1s);
                acousticImpedanceCompleteMeasurement.EustachianTubeFunctionIntactEarDrumTest =
                    intactConverter.GetEustachianTubeFunctionIntactEarDrumTestList().FirstOrDefault();
            }

            if (impedanceMeasurements.HasEtfPerforated)
            {
                var perforatedConverter = new EustachianTubeFunctionPerforatedEarDrumTestConverter(impedanceMeasurements.Etf2s);
                acousticImpedanceCompleteMeasurement.EustachianTubeFunctionPerforatedEarDrumTest =
                    perforatedConverter.GetEustachianTubeFunctionPerforatedEarDrumTest().FirstOrDefault();
            }

            if (impedanceMeasurements.HasReflexDecays)
            {
                var reflexDecayConverter = new ReflexDecayConverter(impedanceMeasurements.ReflexDecays);
                // The ?? covers the case where HasReflexes was false, so the decay tests still get
                // an array to be appended to.
                acousticImpedanceCompleteMeasurement.ReflexTest = (acousticImpedanceCompleteMeasurement.ReflexTest ?? Array.Empty<ReflexTest_Type>())
                    .Concat(reflexDecayConverter.GetReflexTestList()).ToArray();
            }

            return acousticImpedanceCompleteMeasurement;
        }

        private HIMSAAudiometricStandard GetAudiometricStandard(IAudiometryMeasurements audiometryMeasurements)
        {
            var noahAudiometry = new HIMSAAudiometricStandard();

            // Manual and automatic tone results share one converter over the whole
            // ToneAudiometries collection.
            if (audiometryMeasurements.HasManualToneAudiometry || audiometryMeasurements.HasAutomaticToneAudiometry)
            {
                var toneAudiometryConverter = new ToneAudiometryConverter(audiometryMeasurements.ToneAudiometries);
                SetToneValues(noahAudiometry, toneAudiometryConverter);
            }

            if (audiometryMeasurements.HasSpeechAudiometry)
            {
                // ToList fixes the converters once. SetSpeechValues enumerates them four times and
                // would otherwise regroup the data and build new converters on each pass.
                var speechAudiometryConverters = GetSpeechAudiometryConverters(audiometryMeasurements).ToList();
                SetSpeechValues(noahAudiometry, speechAudiometryConverters);
            }

            if (audiometryMeasurements.HasSisiAudiometry)
            {
                var sisiConverter = new SisiConverter(audiometryMeasurements.SisiAudiometries);
                noahAudiometry.ShortIncrementSensitivityIndex = sisiConverter.CreateHimsaSisiTests().ToArray();
            }

            if (audiometryMeasurements.HasToneDecayAudiometry)
            {
                // Only the first right-ear and first left-ear decay tests are used, passed right
                // then left; a side with no test is passed as null.
                var r = audiometryMeasurements.ToneDecayAudiometries.FirstOrDefault(p => p.EarSide == EarSide.Right);
                var l = audiometryMeasurements.ToneDecayAudiometries.FirstOrDefault(p => p.EarSide == EarSide.Left);
                var toneDecayConverter = new ToneDecayConverter(new[] { r, l });
                noahAudiometry.DecayAudiogram = toneDecayConverter.CreateHimsaToneDecayAudiograms().ToArray();
            }

            if (audiometryMeasurements.HasAblbAudiometry)
            {
                var ablbConverter = new AblbConverter(audiometryMeasurements.AblbAudiometries);
                noahAudiometry.AlternateBinauralLoudnessBalanceAudiogram = ablbConverter.CreateHimsaAblbAudiograms();
            }

            return noahAudiometry;
        }

        internal IEnumerable<SpeechAudiometryConverter> GetSpeechAudiometryConverters(IAudiometryMeasurements audiometryMeasurements)
        {
            // This groups by exact runtime type, so only objects whose type is exactly Freiburger
            // go to the true group. At most two groups result; for example, three Freiburger tests
            // and two other speech tests give one Freiburger converter and one generic converter.
            var speechGroupedByType = from p in audiometryMeasurements.SpeechAudiometries group p by p.GetType() == typeof(Freiburger);

            return (from speechGroup in speechGroupedByType
                    select speechGroup.Key ? 
                    new FreiburgerAudiometryConverter(speechGroup) as SpeechAudiometryConverter : 
                    new SpeechAudiometryConverter(speechGroup));
        }

        /// <summary>
        /// All three tone arrays are set from the same converter whenever any tone audiometry
        /// exists.
        /// </summary>
        private static void SetToneValues(HIMSAAudiometricStandard noahAudiometry, ToneAudiometryConverter toneAudiometryConverter)
        {
            noahAudiometry.ToneThresholdAudiogram = toneAudiometryConverter.CreateHimsaToneThresholdAudiograms().ToArray();
            noahAudiometry.MostComfortableLevel = toneAudiometryConverter.CreateHimsaMostComfortableLevels().ToArray();
            noahAudiometry.UncomfortableLevel = toneAudiometryConverter.CreateHimsaUncomfortableLevels().ToArray();
        }

        private static void SetSpeechValues(HIMSAAudiometricStandard noahAudiometry, IEnumerable<SpeechAudiometryConverter> speechAudiometryConverters)
        {
            // Each array joins the results of every converter, in group order.
            noahAudiometry.SpeechReceptionThresholdAudiogram = speechAudiometryConverters.SelectMany(c => c.CreateHimsaSpeechReceptionAudiograms()).ToArray();
            noahAudiometry.SpeechDiscriminationAudiogram = speechAudiometryConverters.SelectMany(c => c.CreateHimsaSpeechDiscriminationAudiograms()).ToArray();
            noahAudiometry.SpeechMostComfortableLevel = speechAudiometryConverters.SelectMany(c => c.CreateHimsaMostComfortableLevels()).ToArray();
            noahAudiometry.SpeechUncomfortableLevel = speechAudiometryConverters.SelectMany(c => c.CreateHimsaUncomfortableLevels()).ToArray();
        }
    }
}
