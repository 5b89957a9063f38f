/*
 * Lists impedance results as name/value pairs for tracking, after the base tracker's entries.
 * Order is fixed: tympanograms grouped by pressure (right then left within each pressure), then
 * reflexes right then left, then reflex decays right then left. The sequence is produced lazily,
 * so each enumeration reads the current measurements again.
 */
namespace DRATELIO.MeasurementViewModels.Class
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Common.TestData.Enums;
    using Common.TestData.Impedance.Measurements;
    using Common.TestData.Interface;
    using Resources;
    using ViewModelsLib.Class;
    using ViewModelsLib.Interface;

    public class ImpedanceTracker : BaseMeasurementTracker
    {
        public ImpedanceTracker(ITestData testData) : base(testData)
        {
            // Construction requires impedance data; without it an ArgumentException is thrown
            // rather than tracking nothing.
            ImpedanceMeasurements = testData.Get<IImpedanceMeasurements>() ?? throw new ArgumentException();
        }

        private IImpedanceMeasurements ImpedanceMeasurements { get; }

        public override IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                foreach (var trackedProperty in base.TrackedProperties)
                {
                    yield return trackedProperty;
                }

                // A null collection is treated as empty; groups follow the first appearance of
                // each pressure, and items on sides other than Right or Left are not listed.
                foreach (var tympanogramsByEarAndPressure in (ImpedanceMeasurements.Tympanograms ?? Enumerable.Empty<Tympanogram>()).GroupBy(t => t.Pressure))
                {
                    foreach (var tympanogram in tympanogramsByEarAndPressure.Where(t => EarSide.Right == t.EarSide))
                    {
                        // The name joins the pressure label with the pressure value and ear; the
                        // value is "x" when the tympanogram exists, otherwise empty.
                        yield return new Tuple<string, string>(GetTrackedPropertyName(string.Format("{0} {1}", Strings.TympanometryPressure, tympanogram.Pressure), Strings.Right), MeasurementExists(tympanogram) ? "x" : string.Empty);
                    }

                    foreach (var tympanogram in tympanogramsByEarAndPressure.Where(t => EarSide.Left == t.EarSide))
                    {
                        yield return new Tuple<string, string>(GetTrackedPropertyName(string.Format("{0} {1}", Strings.TympanometryPressure, tympanogram.Pressure), Strings.Left), MeasurementExists(tympanogram) ? "x" : string.Empty);
                    }
                }

                foreach (var reflex in (ImpedanceMeasurements.Reflexes ?? Enumerable.Empty<Reflex>()).Where(r => EarSide.Right == r.EarSide))
                {
                    // Reflexes are named by their localized mode, so two reflexes with the same
                    // mode and ear yield the same name.
                    yield return new Tuple<string, string>(GetTrackedPropertyName(reflex.Mode.ToLocalizedString(), Strings.Right), GetReflexInfo(reflex));
                }

                foreach (var reflex in (ImpedanceMeasurements.Reflexes ?? Enumerable.Empty<Reflex>()).Where(r => EarSide.Left == r.EarSide))
                {
                    yield return new Tuple<string, string>(GetTrackedPropertyName(reflex.Mode.ToLocalizedString(), Strings.Left), GetReflexInfo(reflex));
                }

                foreach (var reflexDecay in (ImpedanceMeasurements.ReflexDecays ?? Enumerable.Empty<ReflexDecay>()).Where(r => EarSide.Right == r.EarSide))
                {
                    // Decays use their own ToString for the value, not GetReflexInfo.
                    yield return new Tuple<string, string>(GetTrackedPropertyName(reflexDecay.Mode.ToLocalizedString(), Strings.Right), reflexDecay.ToString());
                }

                foreach (var reflexDecay in (ImpedanceMeasurements.ReflexDecays ?? Enumerable.Empty<ReflexDecay>()).Where(r => EarSide.Left == r.EarSide))
                {
                    yield return new Tuple<string, string>(GetTrackedPropertyName(reflexDecay.Mode.ToLocalizedString(), Strings.Left), reflexDecay.ToString());
                }
            }
        }

        internal static string GetReflexInfo(Reflex reflex)
        {
            // A frequency stimulus gives, for example, "Freq:1000"; any other stimulus gives
            // "Noise:" plus the stimulus type name.
            string freqOrNoiseAndLevel = (StimulusType.Frequency == reflex.StimulusType) ? string.Format(CultureInfo.CurrentCulture, "Freq:{0}", reflex.Frequency) : string.Format(CultureInfo.CurrentCulture, "Noise:{0}", reflex.StimulusType);
            // Uses the current culture, so number formatting in the result depends on the
            // machine's locale.
            return string.Format(CultureInfo.CurrentCulture, "{0}; Level:{1}; Status:{2}", freqOrNoiseAndLevel, reflex.Level, reflex.Status.ToMeasurementStatusEnum());
        }
    }
}
