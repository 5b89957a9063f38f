/*
 * Query helpers over measurement view models and test data: type and ear filters, placeholder
 * lookup for missing audiometry curves, view-mode choice from the device display type,
 * high-frequency detection, and non-mutating DisplayOptions variants. The filters are lazy LINQ
 * chains, so they run again on each enumeration of their result.
 */
namespace DRATELIO.MeasurementViewModels.Class
{
    using System.Collections.Generic;
    using System.Linq;
    using DRATELIO.Common.TestData.Audiometry;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Interface;
    using DRATELIO.MeasurementViewModels.Audiometry;
    using DRATELIO.MeasurementViewModels.Impedance;
    using DRATELIO.MeasurementViewModels.Oae;
    using DRATELIO.Settings.Enums;
    using DRATELIO.ViewModelsLib.Class;
    using DRATELIO.ViewModelsLib.Enums;
    using DRATELIO.ViewModelsLib.Interface;

    /// <summary>
    /// Extension methods for a collection of <see cref="EarMeasurementViewModel"/>.
    /// Add your extension here to avoid generic LINQs in client classes as much as possible.
    /// </summary>  
    public static class ExtensionMethods
    {
        /// <summary>
        /// Keeps only impedance items whose measurement type is Tympanogram, dropping reflex and
        /// decay items of the same class.
        /// </summary>
        public static IEnumerable<ImpedanceViewModel> GetTympanometryViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.OfType<ImpedanceViewModel>().Where(x => MeasurementTypeEnum.Tympanogram == x.MeasurementType);

        /// <summary>
        /// A reflex passes if its frequency is one of 500, 1000, 2000 or 4000, or if its stimulus
        /// type sorts after Frequency in the enum, whatever its frequency.
        /// </summary>
        public static IEnumerable<ReflexViewModel> GetValidReflexViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.OfType<ReflexViewModel>().Where(x => x.Frequency.IsElementOf(500.0, 1000.0, 2000.0, 4000.0) || x.StimulusType > StimulusType.Frequency);

        /// <summary>
        /// Returns all <see cref="ImpedanceViewModel"/> with <see cref="MeasurementTypeEnum.Reflex"/>
        /// </summary>
        /// <param name="viewModels">Items cast to this class and filtered</param>
        public static IEnumerable<ImpedanceViewModel> GetReflexViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.OfType<ImpedanceViewModel>().Where(x => x.MeasurementType == MeasurementTypeEnum.Reflex);

        /// <summary>
        /// Same rule as the reflex filter, applied to reflex decay items.
        /// </summary>
        public static IEnumerable<ReflexDecayViewModel> GetValidReflexDecayViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.OfType<ReflexDecayViewModel>().Where(x => x.Frequency.IsElementOf(500.0, 1000.0, 2000.0, 4000.0) || x.StimulusType > StimulusType.Frequency);

        /// <summary>
        /// Returns all <see cref="ImpedanceViewModel"/> with <see cref="MeasurementTypeEnum.ReflexDecay"/>
        /// </summary>
        /// <param name="viewModels">Items cast to this class and filtered</param>
        public static IEnumerable<ImpedanceViewModel> GetReflexDecayViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.OfType<ImpedanceViewModel>().Where(x => x.MeasurementType == MeasurementTypeEnum.ReflexDecay);

        /// <summary>
        /// OAE items with null Frequencies are dropped; an empty, non-null array still passes.
        /// </summary>
        public static IEnumerable<OaeViewModel> GetValidOaeViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) =>
            viewModels.OfType<OaeViewModel>().Where(x => x.Frequencies != null);

        /// <summary>
        /// Returns all <see cref="EarMeasurementViewModel"/> with <see cref="EarSide.Left"/> only.
        /// </summary>
        /// <param name="viewModels">Items to filter</param>
        public static IEnumerable<EarMeasurementViewModel> GetLeftViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.Where(x => EarSide.Left == x.EarSide);

        /// <summary>
        /// Filters only by sub-measurement type, not ear, so the source must already be one ear's
        /// curves; the placeholder is built on every call, even when a match exists, and is
        /// returned only if nothing matches.
        /// </summary>
        public static ToneAudiometryViewModel GetSubMeasurementOrNullViewModel(this IEnumerable<ToneAudiometryViewModel> viewModelsSource, EarSide earSide, SubMeasurementTypesEnum subMeasurementType, ThresholdMethodEnum thresholdMethod, bool hasAnyEarHighFrequencies) => viewModelsSource.Where(x => subMeasurementType == x.SubMeasurementType).DefaultIfEmpty(NullAudiometryViewModel.Create(earSide, subMeasurementType, ConductionTypes.Unknown, ConditionEnum.Normal, thresholdMethod, false, hasAnyEarHighFrequencies)).FirstOrDefault();

        /// <summary>
        /// Matches conduction type and condition; a missing curve becomes a HearingLoss placeholder
        /// carrying the mask and high-frequency flags, so callers never get null.
        /// </summary>
        public static ToneAudiometryViewModel GetMeasurementOrNullViewModel(this IEnumerable<ToneAudiometryViewModel> viewModelsSource, EarSide earSide, ConductionTypes conductionType, ConditionEnum condition, ThresholdMethodEnum thresholdMethod, bool hasAnyEarMask, bool hasAnyEarHighFrequencies) => viewModelsSource.Where(x => conductionType == x.ConductionType && condition == x.Condition).DefaultIfEmpty(NullAudiometryViewModel.Create(earSide, SubMeasurementTypesEnum.HearingLoss, conductionType, condition, thresholdMethod, hasAnyEarMask, hasAnyEarHighFrequencies)).FirstOrDefault();

        public static IEnumerable<EarMeasurementViewModel> GetBinauralViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.Where(x => EarSide.Binaural == x.EarSide);

        /// <summary>
        /// Returns all <see cref="EarMeasurementViewModel"/> with <see cref="EarSide.Right"/> only.
        /// </summary>
        /// <param name="viewModels">Items to filter</param>
        public static IEnumerable<EarMeasurementViewModel> GetRightViewModels(this IEnumerable<EarMeasurementViewModel> viewModels) => viewModels.Where(x => EarSide.Right == x.EarSide);

        /// <summary>
        /// Chooses the layout for a test: no dual-ear transfer gives Tympanometry; otherwise, with
        /// audiometry data, the display type decides (Tablet Full, Screen Full only with high
        /// frequencies, Standard Full only with speech or QuickSIN); without audiometry it is
        /// TympanometryReflex.
        /// </summary>
        public static ViewModeEnum? ViewMode(this ITestData testData)
        {
            // The null-propagated comparison is true only for an explicit false; a null testData
            // or unknown support falls through, and null testData ends in TympanometryReflex.
            if (testData?.DeviceInformation?.IsDualEarTransferSupported == false)
            {
                return ViewModeEnum.Tympanometry; // there's nothing to transfer, so simpler is better.
            }

            var audiometryMeasurements = testData?.Get<IAudiometryMeasurements>();
            if (audiometryMeasurements != null)
            {
                switch (audiometryMeasurements.DisplayType)
                {
                    case DisplayTypeEnum.Tablet:
                        return ViewModeEnum.Full;
                    case DisplayTypeEnum.Screen:
                        // A Screen test with a threshold above the last default frequency needs
                        // the full view to show it.
                        if (HasHighFrequencies(audiometryMeasurements.ToneAudiometries))
                        {
                            return ViewModeEnum.Full;
                        }

                        return ViewModeEnum.TympanometryReflex;
                    case DisplayTypeEnum.Standard:
                        if (audiometryMeasurements.HasSpeechAudiometry || audiometryMeasurements.HasQuickSinAudiometry)
                        {
                            return ViewModeEnum.Full;
                        }

                        return ViewModeEnum.TympanometryReflexTransient;
                }

                // Display types other than these three give null.
                return null;
            }
            else
            {
                return ViewModeEnum.TympanometryReflex;
            }
        }

        /// <summary>
        /// The view mode for the device's display type, as for a test from that device; null leaves it to the settings.
        /// </summary>
        public static ViewModeEnum? ViewMode(this IDeviceProperties deviceProperties)
        {
            // Unlike the test-data overload, this has no high-frequency or speech checks, so
            // Screen and Standard never upgrade to Full; a null deviceProperties gives null.
            switch (deviceProperties?.DisplayType)
            {
                case DisplayTypeEnum.Tablet:
                    return ViewModeEnum.Full;
                case DisplayTypeEnum.Screen:
                    return ViewModeEnum.TympanometryReflex;
                case DisplayTypeEnum.Standard:
                    return ViewModeEnum.TympanometryReflexTransient;
            }

            return null;
        }

        /// <summary>
        /// A null tone list counts as having no high frequencies.
        /// </summary>
        public static bool HasHighFrequencies(this IEnumerable<Tone> tones) => tones?.Any(tone => tone.HasHighFrequencies()) ?? false;

        private static bool HasHighFrequencies(this Tone tone) => tone.Thresholds.HasHighFrequencies();

        /// <summary>
        /// High means above the last entry of DefaultFrequencies: if that entry were 8000 Hz, a
        /// 10000 Hz threshold counts and 8000 Hz does not.
        /// </summary>
        internal static bool HasHighFrequencies(this IEnumerable<Threshold> thresholds) => thresholds.Any(t => t.Frequency > AudiometryDeviceSettingsViewModel.DefaultFrequencies.Last());

        public static bool HasHighFrequencies(this IEnumerable<ThresholdViewModel> thresholdViewModels) => thresholdViewModels.Any(t => t.Frequency > AudiometryDeviceSettingsViewModel.DefaultFrequencies.Last());

        /// <summary>
        /// True only when both air-conduction and insert-phone curves are present; the source is
        /// enumerated up to twice.
        /// </summary>
        public static bool HasAcAndInsertPhone(this IEnumerable<ToneAudiometryViewModel> toneAudiometryViewModels) => toneAudiometryViewModels.Any(t => t.ConductionType == ConductionTypes.AirConduction) && toneAudiometryViewModels.Any(t => t.ConductionType == ConductionTypes.Insert);

        /// <summary>
        /// Only UclPlus and Ucl map, to Screen and Tablet respectively; Tablet, Screen, Standard
        /// and others give Unknown.
        /// </summary>
        internal static InstrumentGraphType ToInstrumentGraphType(this DisplayTypeEnum displayType)
        {
            switch (displayType)
            {
                case DisplayTypeEnum.UclPlus:
                    return InstrumentGraphType.Screen;
                case DisplayTypeEnum.Ucl:
                    return InstrumentGraphType.Tablet;
            }

            return InstrumentGraphType.Unknown;
        }

        /// <summary>
        /// Delegates to whatever tracker the factory picks for the test data.
        /// </summary>
        public static IEnumerable<System.Tuple<string, string>> GetTrackedProperties(this ITestData testData) => MeasurementTrackerFactory.CreateTracker(testData).TrackedProperties;

        public static DisplayOptions WithGradesOfHearingLoss(this DisplayOptions displayOptions, bool show)
        {
            // Cloning keeps the caller's instance, often a shared preset, unchanged.
            var clone = displayOptions.Clone();
            // Sets an explicit value, replacing any null; show true stores false.
            clone.HideGradesOfHearingLoss = !show;
            return clone;
        }

        public static DisplayOptions WithoutGradesOfHearingLoss(this DisplayOptions displayOptions) => displayOptions.WithGradesOfHearingLoss(false);

        public static DisplayOptions WithHighFrequencies(this DisplayOptions displayOptions, bool show)
        {
            var clone = displayOptions.Clone();
            // show false stores true, telling views to skip frequencies above the defaults.
            clone.SkipHighFrequencies = !show;
            return clone;
        }

        public static DisplayOptions WithoutHighFrequencies(this DisplayOptions displayOptions) => displayOptions.WithHighFrequencies(false);
    }
}
