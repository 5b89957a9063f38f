/*
 * Builds the view models a page needs to show one stored measurement (impedance, audiometry or
 * otoacoustic emissions), or a set of placeholder view models for a measurement type that has no
 * data yet. Each constructor first fills RawViewModels, from the data through a CreateViewModels
 * overload or from CreateNullViewModels. A Process method chosen by MeasurementType then groups
 * that list into per-ear LeftViewModel and RightViewModel, or into BothSidesViewModel, and picks
 * an InfoViewModel. While grouping, the HasAnyEar flags are set from both ears together, and the
 * Synchronize overloads read them afterwards to pad each ear with placeholders so both sides show
 * the same rows in the same order. The data constructor also joins all tympanogram view models to
 * one shared Y range and one zoom state, and the finalizer removes those event handlers again.
 */
namespace DRATELIO.MeasurementViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using DRATELIO.Common.TestData.Audiometry;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Impedance.Measurements;
    using DRATELIO.Common.TestData.Interface;
    using DRATELIO.Common.TestData.Oae;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.SybeNo.Interface;
    using DRATELIO.MeasurementViewModels.Audiometry;
    using DRATELIO.MeasurementViewModels.Class;
    using DRATELIO.MeasurementViewModels.Impedance;
    using DRATELIO.MeasurementViewModels.Oae;
    using DRATELIO.ViewModelsLib;
    using DRATELIO.ViewModelsLib.Class;
    using DRATELIO.ViewModelsLib.Enums;
    using DRATELIO.ViewModelsLib.Interface;

    using ETF1 = Common.TestData.Impedance.Measurements.ETF1;
    using ETF2 = Common.TestData.Impedance.Measurements.ETF2;

    /// <summary>
    /// Every property with a private setter is written only while one of the two constructors runs,
    /// so an instance does not change after construction except through what LhsViewModel and
    /// RhsViewModel read from the device settings.
    /// </summary>
    public class ViewModelProvider
    {
        /// <summary>
        /// Create view models from test data object.
        /// </summary>
        /// <param name="testData">Testdata</param>
        /// <param name="skipReflexes">True if reflexes should not be read</param>
        /// <param name="skipMask">True if masked thresholds should not be read</param>
        /// <param name="skipPureToneAverages">True if pure tone averages should not be read</param>
        /// <param name="skipHighFrequencies">True if high tone thresholds should not be read</param>
        /// <param name="interfaceProvider">The interface provider.</param>
        internal ViewModelProvider(
            ITestData testData,
            bool skipReflexes,
            bool skipMask,
            bool skipPureToneAverages,
            bool skipHighFrequencies,
            IInterfaceProvider interfaceProvider)
        {
            // MeasurementType and MeasurementFilterType are both read from the test data; only
            // MeasurementType can be changed by the reflex check below, so the filter type keeps
            // the value stored with the data.
            this.MeasurementType = testData.GetMeasurementType();
            this.MeasurementFilterType = testData.GetMeasurementFilterType();
            // When reflexes are skipped, a tympanogram-and-reflex measurement is handled as a
            // tympanogram-only one, so ProcessImpedanceViewModels takes the SetSimpleViewModels
            // path. This matches CreateViewModels, which gets the same skipReflexes flag and then
            // yields no reflex view models at all.
            if (skipReflexes && this.MeasurementType == MeasurementTypeEnum.ImpedanceTympanogramAndReflexMeasurement)
            {
                this.MeasurementType = MeasurementTypeEnum.ImpedanceTympanogramMeasurement;
            }

            // The skipReflexes flag is passed on so that the long name can follow the same
            // reduction as the measurement type.
            this.LongName = testData.GetLongName(skipReflexes);
            // The creation date comes from the general measurements part of the test data, not
            // from any one ear's result.
            this.CreateDate = testData.Get<IMeasurements>().CreateDate;

            // device is required by subsequent calls to CreateViewModels
            this.DeviceViewModel = new DeviceViewModel(testData, interfaceProvider);

            // The kinds of data are tried in a fixed order, impedance, then audiometry, then OAE,
            // and the first one present is the only one used. If none of them is present,
            // RawViewModels stays null and no side view models are set.
            var impedanceMeasurements = testData.Get<IImpedanceMeasurements>();
            if (impedanceMeasurements != null)
            {
                // ToList runs the lazy iterator exactly once, so every view model is created once
                // and all later grouping and the computed properties query the same instances.
                this.RawViewModels = this.CreateViewModels(
                        impedanceMeasurements,
                        testData.DeviceType.IsRoundingDown(),
                        testData.DeviceType.SupportsMultipleColors(),
                        this.DeviceViewModel.InformationViewModel.SupportsAutoZoom,
                        skipReflexes)
                    .ToList();
                // Grouping needs the materialized list above and reads MeasurementType, which may
                // have been reduced to tympanogram-only a few lines earlier.
                this.ProcessImpedanceViewModels();
            }
            else
            {
                // Audiometry is read only when the test data has no impedance part.
                var audiometryMeasurements = testData.Get<IAudiometryMeasurements>();
                if (audiometryMeasurements != null)
                {
                    // Materializing here also runs the assignment of HasAnyEarHighFrequencies
                    // inside the iterator, which must happen before ProcessAudiometryViewModels
                    // passes that flag into AudiogramOptions and Synchronize.
                    this.RawViewModels =
                        this.CreateViewModels(audiometryMeasurements, skipHighFrequencies)
                            .ToList();
                    // The pure-tone averages come straight from the data; the two skip flags only
                    // turn off the matching HasAnyEar flags and do not remove any view models.
                    this.ProcessAudiometryViewModels(
                        audiometryMeasurements.PureToneAverages,
                        skipMask,
                        skipPureToneAverages);
                }
                else
                {
                    // OAE data is the last kind tried and is read only when neither impedance nor
                    // audiometry data exists.
                    var oaeMeasurements = testData.Get<IOaeMeasurements>();
                    if (oaeMeasurements != null)
                    {
                        // As with the other kinds, the list is materialized before grouping,
                        // because ProcessOaeViewModels searches it for the first view model of
                        // each ear.
                        this.RawViewModels = this.CreateViewModels(oaeMeasurements).ToList();
                        this.ProcessOaeViewModels();
                    }
                }
            }

            // Handlers are attached to the tympanograms that grouping has just placed in
            // LeftViewModel and RightViewModel, so this call must come after the Process methods;
            // view models without tympanograms make it do nothing.
            this.RegisterEvents();
            // Runs after registration so that every tympanogram already shares one data range
            // before its Y zoom is checked.
            this.CheckZoomY();
        }

        /// <summary>
        /// Create view models without any data.
        /// </summary>
        /// <param name="measurementType">Type of the measurement</param>
        /// <param name="deviceProperties">Device object</param>
        /// <param name="interfaceProvider">The interface provider.</param>
        internal ViewModelProvider(
            MeasurementTypeEnum measurementType,
            IDeviceProperties deviceProperties,
            IInterfaceProvider interfaceProvider)
        {
            // The given type is taken as is; unlike the data constructor, there is no skipReflexes
            // reduction here.
            this.MeasurementType = measurementType;
            // Maps each supported type to its filter type. Exactly twelve types are supported
            // here; the four listed just before the default case throw NotImplementedException,
            // and any other value throws ArgumentOutOfRangeException before any view model is
            // built.
            switch (this.MeasurementType)
            {
                case MeasurementTypeEnum.ImpedanceTympanogramMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceTympanogram;
                    break;
                case MeasurementTypeEnum.ImpedanceTympanogramAndReflexMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceTympanogramAndReflex;
                    break;
                case MeasurementTypeEnum.ImpedanceReflexMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceReflex;
                    break;
                case MeasurementTypeEnum.ImpedanceReflexDecayMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceReflexDecay;
                    break;
                case MeasurementTypeEnum.ImpedanceEtfMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceEtf;
                    break;
                case MeasurementTypeEnum.ImpedanceEtfIntactMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ImpedanceEtfIntact;
                    break;
                case MeasurementTypeEnum.ToneAudiometry:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.ToneAudiometry;
                    break;
                case MeasurementTypeEnum.SpeechAudiometry:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.SpeechAudiometry;
                    break;
                case MeasurementTypeEnum.SpeechAudiometryFreiburger:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.SpeechAudiometryFreiburger;
                    break;
                case MeasurementTypeEnum.QuickSinAudiometry:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.QuickSinAudiometry;
                    break;
                case MeasurementTypeEnum.SisiAudiometry:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.SisiAment;
                    break;
                case MeasurementTypeEnum.OaeTranscientAndDistortionProductOaeMeasurement:
                    this.MeasurementFilterType = MeasurementFilterTypeEnum.TeoaDpoae;
                    break;
                case MeasurementTypeEnum.ToneDecayAudiometry:
                case MeasurementTypeEnum.ToneAudiometryAblbAbri:
                case MeasurementTypeEnum.MlbAudiometry:
                case MeasurementTypeEnum.LangenbeckAudiometry:
                    // These four types are still handled by ProcessAudiometryViewModels, but only
                    // data that arrives through the other constructor can reach those branches.
                    throw new NotImplementedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.MeasurementType));
            }

            // With no data, the display name of the measurement type is the only name available.
            this.LongName = this.MeasurementType.DisplayName();
            // With no stored measurement there is no creation date to copy, so the current time is
            // used.
            this.CreateDate = DateTimeOffset.Now;

            // The device view model must exist before CreateNullViewModels is enumerated, because
            // the OAE placeholder reads its display settings.
            this.DeviceViewModel = new DeviceViewModel(deviceProperties, interfaceProvider);
            // A null deviceProperties, or a null flag, gives false for the uncompensated
            // tympanometry setting of the tympanogram placeholders.
            this.RawViewModels =
                this.CreateNullViewModels(this.MeasurementType, deviceProperties?.TympanometryIsUncompensated ?? false).ToList();
            // Unlike the data constructor, this one attaches no zoom handlers and computes no
            // shared tympanogram range.
            this.ProcessNullViewModels();
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance. It detaches the handler
        /// from the tympanograms that TympanogramViewModels yields at that moment, which are the
        /// same ones RegisterEvents found, because the side view models do not change after
        /// construction.
        /// </summary>
        ~ViewModelProvider()
        {
            this.UnregisterEvents();
        }

        /// <summary>
        /// Gets the type of the measurement.
        /// </summary>
        public MeasurementTypeEnum MeasurementType { get; }

        /// <summary>
        /// Gets the type of the measurement filter.
        /// </summary>
        public MeasurementFilterTypeEnum MeasurementFilterType { get; }

        /// <summary>
        /// Gets the name of the measurement type.
        /// </summary>
        public string LongName { get; }

        /// <summary>
        /// The date of measurement.
        /// </summary>
        public DateTimeOffset CreateDate { get; }

        /// <summary>
        /// Stays null until a reflex or reflex-decay grouping sets it; true when any reflex view
        /// model of either ear is ipsilateral. Synchronize for impedance reads it to decide whether
        /// ipsilateral rows are added to both ears.
        /// </summary>
        public bool? HasAnyEarIpsiCollection { get; private set; }

        /// <summary>
        /// Set next to HasAnyEarIpsiCollection from the same view models, and read by Synchronize
        /// in the same way for contralateral rows.
        /// </summary>
        public bool? HasAnyEarContraCollection { get; private set; }

        /// <summary>
        /// Set while the audiometry iterator runs, before the first tone view model is yielded. It
        /// is false when skipHighFrequencies is true, and stays null when the data has no tone
        /// audiometry.
        /// </summary>
        public bool? HasAnyEarHighFrequencies { get; private set; }

        /// <summary>
        /// True when the reflex or reflex-decay view models of both ears together have more than
        /// four distinct frequency and stimulus type pairs; for example, five distinct pairs give
        /// true and four give false.
        /// </summary>
        public bool SupportsFiltering { get; private set; }

        /// <summary>
        /// This flag and the four that follow are set only on the tone audiometry and Langenbeck
        /// paths, from every tone view model including binaural ones. Each true flag makes
        /// Synchronize add one row of that kind to both ears.
        /// </summary>
        public bool? HasAnyEarAirConduction { get; private set; }

        public bool? HasAnyEarInsertPhones { get; private set; }

        public bool? HasAnyEarBoneConduction { get; private set; }

        public bool? HasAnyEarSoundField { get; private set; }

        /// <summary>
        /// True when any tone view model was measured aided; Synchronize then adds an aided
        /// sound-field row for each ear.
        /// </summary>
        public bool? HasAnyEarAided { get; private set; }

        /// <summary>
        /// This flag and the two other mask flags need a view model of the matching conduction type
        /// that has mask data, and they are forced to false when skipMask was requested.
        /// </summary>
        public bool? HasAnyEarAirConductionMask { get; private set; }

        public bool? HasAnyEarInsertPhonesMask { get; private set; }

        public bool? HasAnyEarBoneConductionMask { get; private set; }

        /// <summary>
        /// Gets a value indicating whether there are UCL data.
        /// </summary>
        public bool? HasAnyEarUcl { get; private set; }

        /// <summary>
        /// Gets a value indicating whether there are MCL data.
        /// </summary>
        public bool? HasAnyEarMcl { get; private set; }

        /// <summary>
        /// True only when the pure-tone averages contain data and the caller did not ask to skip
        /// them; on the placeholder path the averages are PureToneAverages.Null.
        /// </summary>
        public bool? HasAnyEarPureToneAverages { get; private set; }

        /// <summary>
        /// Gets the row count of the speech audiometry table.
        /// </summary>
        public int SpeechAudiometryTableRowCount =>
            this.RawViewModels.OfType<SpeechAudiometryViewModel>().Sum(p => p.Scores.Count());

        /// <summary>
        /// Gets the row count of the Freiburger audiometry table.
        /// </summary>
        public int FreiburgerAudiometryTableRowCount =>
            this.RawViewModels.OfType<FreiburgerAudiometryViewModel>().Where(
                s => SubMeasurementTypesEnum.FreiburgerSrtMeasurement != s.SubMeasurementType).Sum(
                    p => p.Scores.Count())
            + this.RawViewModels.OfType<FreiburgerAudiometryViewModel>().Where(
                        s => SubMeasurementTypesEnum.FreiburgerSrtMeasurement == s.SubMeasurementType
                             && s.FreiburgerSrt != null)
                    .Select(s => s.FreiburgerSrt).Distinct().Count();

        /// <summary>
        /// Gets the row count of the QuickSin audiometry table.
        /// </summary>
        public int QuickSinAudiometryTableRowCount =>
            this.RawViewModels.OfType<QuickSinViewModel>().Count();

        /// <summary>
        /// Gets the left side view model.
        /// </summary>
        /// <remarks>This is the view model to be displayed on the left side of a page.</remarks>
        /// <note>Left ear is usually right side of page.</note>
        public BaseViewModel LhsViewModel =>
            this.DeviceViewModel.SettingsViewModel.ShowEarSidesInterchanged ? this.LeftViewModel :
                this.RightViewModel;

        /// <summary>
        /// Gets the right side view model.
        /// </summary>
        /// <remarks>This is the view model to be displayed on the right side of a page.</remarks>
        /// <note>Right ear is usually left side of page.</note>
        public BaseViewModel RhsViewModel =>
            this.DeviceViewModel.SettingsViewModel.ShowEarSidesInterchanged ? this.RightViewModel :
                this.LeftViewModel;

        /// <summary>
        /// Set only for QuickSin and ABLB audiometry, where one list holds both ears; it stays null
        /// for every other measurement type.
        /// </summary>
        public IEnumerable<EarMeasurementViewModel> BothSidesViewModel { get; private set; }

        /// <summary>
        /// Typed as object because it holds different things: the MeasurementInfo of the first
        /// valid reflex, reflex-decay or tone view model, the first non-empty speech
        /// MeasurementInfo, or an OaeInfoViewModel. It can be null.
        /// </summary>
        public object InfoViewModel { get; private set; }

        /// <summary>
        /// Recomputed from RawViewModels on every access, so it always returns the first entry that
        /// GetValidReflexViewModels yields, or null.
        /// </summary>
        public ReflexViewModel ValidReflexViewModel =>
            this.RawViewModels.GetValidReflexViewModels().FirstOrDefault();

        public ReflexDecayViewModel ValidReflexDecayViewModel =>
            this.RawViewModels.GetValidReflexDecayViewModels().FirstOrDefault();

        public OaeViewModel ValidOaeViewModel =>
            this.RawViewModels.GetValidOaeViewModels().FirstOrDefault();

        /// <summary>
        /// Every view model created from the data, or every placeholder, in creation order; the
        /// grouping methods only read from it and do not add to it.
        /// </summary>
        private List<EarMeasurementViewModel> RawViewModels { get; }

        /// <summary>
        /// Holds the left ear's view model, not the left side of the page; LhsViewModel and
        /// RhsViewModel map ears to page sides based on ShowEarSidesInterchanged.
        /// </summary>
        private BaseViewModel LeftViewModel { get; set; }

        private BaseViewModel RightViewModel { get; set; }

        /// <summary>
        /// A lazy iterator that is evaluated again on every enumeration, so registration,
        /// unregistration and the zoom checks always see the tympanograms held by the current side
        /// view models: a plain tympanogram, or the tympanogram inside a tympanogram-and-reflex
        /// collection.
        /// </summary>
        private IEnumerable<TympanogramViewModel> TympanogramViewModels
        {
            get
            {
                // The left ear is yielded before the right, and plain tympanograms before those
                // inside collections.
                if (this.LeftViewModel is TympanogramViewModel leftViewModel)
                {
                    yield return leftViewModel;
                }

                if (this.RightViewModel is TympanogramViewModel rightViewModel)
                {
                    yield return rightViewModel;
                }

                if (this.LeftViewModel is TympReflexCollectionViewModel leftCollection)
                {
                    yield return leftCollection.TympanometryViewModel;
                }

                if (this.RightViewModel is TympReflexCollectionViewModel rightCollection)
                {
                    yield return rightCollection.TympanometryViewModel;
                }
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        public DeviceViewModel DeviceViewModel { get; }

        /// <summary>
        /// Sends the placeholder list through the same grouping as real data, so Synchronize
        /// creates the missing left-ear placeholder from the right-ear one. Tone audiometry gets
        /// PureToneAverages.Null and no skipping of masks or averages.
        /// </summary>
        private void ProcessNullViewModels()
        {
            switch (this.MeasurementType)
            {
                case MeasurementTypeEnum.ImpedanceTympanogramMeasurement:
                case MeasurementTypeEnum.ImpedanceTympanogramAndReflexMeasurement:
                case MeasurementTypeEnum.ImpedanceReflexMeasurement:
                case MeasurementTypeEnum.ImpedanceReflexDecayMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfIntactMeasurement:
                    this.ProcessImpedanceViewModels();
                    break;
                case MeasurementTypeEnum.ToneAudiometry:
                case MeasurementTypeEnum.SpeechAudiometry:
                case MeasurementTypeEnum.QuickSinAudiometry:
                case MeasurementTypeEnum.SpeechAudiometryFreiburger:
                case MeasurementTypeEnum.SisiAudiometry:
                    // No averages exist without data, so the Null instance is passed to keep
                    // HasAnyEarPureToneAverages false.
                    this.ProcessAudiometryViewModels(Common.TestData.Audiometry.PureToneAverages.Null, false, false);
                    break;
                case MeasurementTypeEnum.OaeTranscientAndDistortionProductOaeMeasurement:
                    this.ProcessOaeViewModels();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.MeasurementType));
            }
        }

        /// <summary>
        /// Tympanogram-only, ETF and ETF-intact measurements have one view model per ear. The
        /// reflex types build per-ear collections and take their info from the first valid reflex
        /// or reflex-decay view model. Any other type throws InvalidEnumArgumentException.
        /// </summary>
        private void ProcessImpedanceViewModels()
        {
            switch (this.MeasurementType)
            {
                case MeasurementTypeEnum.ImpedanceTympanogramMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfIntactMeasurement:
                    this.SetSimpleViewModels();
                    break;
                case MeasurementTypeEnum.ImpedanceTympanogramAndReflexMeasurement:
                    this.SetTympReflexCompositeViewModels();
                    // The null-conditional leaves InfoViewModel null when no valid reflex view
                    // model exists.
                    this.InfoViewModel = this.ValidReflexViewModel?.MeasurementInfo;
                    break;
                case MeasurementTypeEnum.ImpedanceReflexMeasurement:
                    this.SetReflexCompositeViewModels();
                    this.InfoViewModel = this.ValidReflexViewModel?.MeasurementInfo;
                    break;
                case MeasurementTypeEnum.ImpedanceReflexDecayMeasurement:
                    this.SetReflexDecayCompositeViewModels();
                    this.InfoViewModel = this.ValidReflexDecayViewModel?.MeasurementInfo;
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(this.MeasurementType));
            }
        }

        /// <summary>
        /// Sets the side view models, or BothSidesViewModel, for each audiometry type; any type
        /// outside this switch throws InvalidEnumArgumentException.
        /// </summary>
        private void ProcessAudiometryViewModels(
            PureToneAverages pureToneAverages,
            bool skipMask,
            bool skipPureToneAverages)
        {
            switch (this.MeasurementType)
            {
                case MeasurementTypeEnum.ToneAudiometry:
                    this.SetToneAudiometryCompositeViewModels(pureToneAverages, skipMask, skipPureToneAverages);
                    // The info is taken from the first tone audiometry view model in creation
                    // order, or is null when there is none.
                    this.InfoViewModel = this.RawViewModels.OfType<ToneAudiometryViewModel>().FirstOrDefault()
                        ?.MeasurementInfo;
                    break;
                case MeasurementTypeEnum.SpeechAudiometry:
                case MeasurementTypeEnum.SpeechAudiometryFreiburger:
                    // Chooses the first speech view model whose MeasurementInfo has any entries,
                    // skipping empty ones; the result is null when every info is empty or there
                    // are no speech view models.
                    this.InfoViewModel = this.RawViewModels.OfType<SpeechAudiometryViewModel>()
                        .Select(s => s.MeasurementInfo).Where(m => m.Any()).FirstOrDefault();
                    this.SetSpeechAudiometryViewModels();
                    break;
                case MeasurementTypeEnum.QuickSinAudiometry:
                    // QuickSin results are not split by ear, so LeftViewModel and RightViewModel
                    // stay null for this type.
                    this.BothSidesViewModel = this.RawViewModels.OfType<QuickSinViewModel>().ToList();
                    break;
                case MeasurementTypeEnum.SisiAudiometry:
                    this.SetSisiAudiometryViewModels();
                    break;
                case MeasurementTypeEnum.ToneDecayAudiometry:
                    this.SetToneDecayAudiometryViewModels();
                    break;
                case MeasurementTypeEnum.ToneAudiometryAblbAbri:
                    // Always exactly four entries, padded with placeholders when needed (see
                    // GetAblbAudiometryViewModels).
                    this.BothSidesViewModel = this.GetAblbAudiometryViewModels().ToList();
                    break;
                case MeasurementTypeEnum.MlbAudiometry:
                    this.SetMlbAudiometryViewModels();
                    break;
                case MeasurementTypeEnum.LangenbeckAudiometry:
                    // Langenbeck uses the tone audiometry grouping, but unlike ToneAudiometry it
                    // sets no InfoViewModel.
                    this.SetToneAudiometryCompositeViewModels(pureToneAverages, skipMask, skipPureToneAverages);
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(this.MeasurementType));
            }
        }

        /// <summary>
        /// Only the combined transient and distortion product OAE type is handled; any other type
        /// throws InvalidEnumArgumentException.
        /// </summary>
        private void ProcessOaeViewModels()
        {
            switch (this.MeasurementType)
            {
                case MeasurementTypeEnum.OaeTranscientAndDistortionProductOaeMeasurement:
                    this.SetSimpleViewModels();
                    // The info view model gets the page-left and page-right OAE view models, so
                    // their order follows ShowEarSidesInterchanged as read at construction time;
                    // an `as` cast that fails passes null.
                    this.InfoViewModel = new OaeInfoViewModel(this.LhsViewModel as OaeViewModel, this.RhsViewModel as OaeViewModel);
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(this.MeasurementType));
            }
        }

        /// <summary>
        /// Takes the first view model of each ear and ignores any further ones. If one ear has
        /// none, Synchronize fills it with an opposite-side placeholder of the same kind as the
        /// other ear's.
        /// </summary>
        private void SetSimpleViewModels()
        {
            var leftViewModel = this.RawViewModels.GetLeftViewModels().FirstOrDefault();
            var rightViewModel = this.RawViewModels.GetRightViewModels().FirstOrDefault();
            Synchronize(ref leftViewModel, ref rightViewModel);

            this.LeftViewModel = leftViewModel;
            this.RightViewModel = rightViewModel;
        }

        /// <summary>
        /// Builds one collection per ear from that ear's first tympanogram and its reflex rows,
        /// after padding both so the two ears line up.
        /// </summary>
        private void SetTympReflexCompositeViewModels()
        {
            // Only ImpedanceViewModel instances are kept, because the reflex Synchronize overload
            // works on that type.
            var leftViewModels = this.RawViewModels.GetLeftViewModels().OfType<ImpedanceViewModel>().ToList();
            var rightViewModels = this.RawViewModels.GetRightViewModels().OfType<ImpedanceViewModel>().ToList();

            // The tympanograms are padded separately, so an ear without a tympanogram gets a
            // placeholder built from the other ear's one.
            EarMeasurementViewModel leftTympanometry = leftViewModels.GetTympanometryViewModels().FirstOrDefault();
            EarMeasurementViewModel rightTympanometry = rightViewModels.GetTympanometryViewModels().FirstOrDefault();
            Synchronize(ref leftTympanometry, ref rightTympanometry);

            // The flags and SupportsFiltering are worked out from the reflex view models of both
            // ears together, so a mode found in only one ear still produces rows for both ears.
            var tympanometryReflexViewModels = this.RawViewModels.GetReflexViewModels().ToList();
            var leftReflexViewModels = leftViewModels.GetReflexViewModels();
            var rightReflexViewModels = rightViewModels.GetReflexViewModels();
            this.HasAnyEarIpsiCollection = tympanometryReflexViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Ipsi);
            this.HasAnyEarContraCollection = tympanometryReflexViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Contra);
            // Counts distinct pairs of frequency and stimulus type; anonymous types compare by
            // value, so repeated measurements of the same stimulus count once.
            this.SupportsFiltering =
                tympanometryReflexViewModels.Select(x => new { x.Frequency, x.StimulusType }).Distinct().Count() > 4;
            // Must run after both flags above are set, because the padding reads them to decide
            // which reflex modes get rows.
            this.Synchronize(ref leftReflexViewModels, ref rightReflexViewModels);

            // Left side is displayed on left side.
            this.LeftViewModel = new TympReflexCollectionViewModel(
                leftTympanometry as TympanogramViewModel,
                leftReflexViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
            // Both collections get the same flag values, so the two ears show the same set of mode
            // columns.
            this.RightViewModel = new TympReflexCollectionViewModel(
                rightTympanometry as TympanogramViewModel,
                rightReflexViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
        }

        /// <summary>
        /// Same steps as the tympanogram-and-reflex grouping, but without a tympanogram, and each
        /// ear's reflex rows are wrapped in an ImpedanceCollectionViewModel.
        /// </summary>
        private void SetReflexCompositeViewModels()
        {
            // The list is materialized once because it is read for the per-ear split, both flags
            // and the filtering count.
            var reflexViewModels = this.RawViewModels.GetReflexViewModels().ToList();
            var leftReflexViewModels = reflexViewModels.GetLeftViewModels().OfType<ImpedanceViewModel>();
            var rightReflexViewModels = reflexViewModels.GetRightViewModels().OfType<ImpedanceViewModel>();
            this.HasAnyEarIpsiCollection = reflexViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Ipsi);
            this.HasAnyEarContraCollection = reflexViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Contra);
            this.SupportsFiltering =
                reflexViewModels.Select(x => new { x.Frequency, x.StimulusType }).Distinct().Count() > 4;
            // Runs after the flags are set; it replaces both lazy sequences with padded lists of
            // equal length.
            this.Synchronize(ref leftReflexViewModels, ref rightReflexViewModels);

            this.LeftViewModel = new ImpedanceCollectionViewModel(
                leftReflexViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
            this.RightViewModel = new ImpedanceCollectionViewModel(
                rightReflexViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
        }

        /// <summary>
        /// Same grouping as for reflexes, built over reflex-decay view models; here Synchronize
        /// also picks up the decay duration and view direction for its placeholders.
        /// </summary>
        private void SetReflexDecayCompositeViewModels()
        {
            var reflexDecayViewModels = this.RawViewModels.GetReflexDecayViewModels().ToList();
            var leftReflexDecayViewModels = reflexDecayViewModels.GetLeftViewModels().OfType<ImpedanceViewModel>();
            var rightReflexDecayViewModels = reflexDecayViewModels.GetRightViewModels().OfType<ImpedanceViewModel>();
            this.HasAnyEarIpsiCollection = reflexDecayViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Ipsi);
            this.HasAnyEarContraCollection = reflexDecayViewModels.Any(x => x.ReflexMode == ReflexModeEnum.Contra);
            this.SupportsFiltering =
                reflexDecayViewModels.Select(x => new { x.Frequency, x.StimulusType }).Distinct().Count() > 4;
            // Runs after the flags are set, because the padding reads them.
            this.Synchronize(ref leftReflexDecayViewModels, ref rightReflexDecayViewModels);

            this.LeftViewModel = new ImpedanceCollectionViewModel(
                leftReflexDecayViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
            this.RightViewModel = new ImpedanceCollectionViewModel(
                rightReflexDecayViewModels,
                this.HasAnyEarIpsiCollection.GetValueOrDefault(),
                this.HasAnyEarContraCollection.GetValueOrDefault());
        }

        /// <summary>
        /// Works out which audiogram rows any ear needs, pads both ears to those rows, and gives
        /// each ear a collection of its own rows followed by the binaural ones.
        /// </summary>
        private void SetToneAudiometryCompositeViewModels(
            PureToneAverages pureToneAverages,
            bool skipMask,
            bool skipPureToneAverages)
        {
            var toneAudiometryViewModels = this.RawViewModels.OfType<ToneAudiometryViewModel>().ToList();
            var leftViewModels =
                toneAudiometryViewModels.GetLeftViewModels().OfType<ToneAudiometryViewModel>();
            var rightViewModels =
                toneAudiometryViewModels.GetRightViewModels().OfType<ToneAudiometryViewModel>();
            // Binaural view models are not padded; the same instances are added to the end of both
            // ears' collections.
            var binauralViewModels =
                toneAudiometryViewModels.GetBinauralViewModels().OfType<ToneAudiometryViewModel>().ToList();
            // Every flag below is computed over all tone view models, binaural ones included, so a
            // binaural measurement can create padded rows in both ears.
            this.HasAnyEarAirConduction =
                toneAudiometryViewModels.Any(x => x.ConductionType == ConductionTypes.AirConduction);
            this.HasAnyEarInsertPhones =
                toneAudiometryViewModels.Any(x => x.ConductionType == ConductionTypes.InsertPhones);
            this.HasAnyEarBoneConduction =
                toneAudiometryViewModels.Any(x => x.ConductionType == ConductionTypes.BoneConduction);
            this.HasAnyEarSoundField = toneAudiometryViewModels.Any(x => x.ConductionType == ConductionTypes.SoundField);
            this.HasAnyEarAided = toneAudiometryViewModels.Any(x => x.Condition == ConditionEnum.Aided);
            // Each mask flag needs a view model of the matching conduction type with mask data;
            // skipMask turns all three off even when such data exists.
            this.HasAnyEarAirConductionMask = toneAudiometryViewModels.Any(
                    x => x.ConductionType == ConductionTypes.AirConduction && x.HasMask)
                                              && !skipMask;
            this.HasAnyEarInsertPhonesMask = toneAudiometryViewModels.Any(
                    x => x.ConductionType == ConductionTypes.InsertPhones && x.HasMask)
                                             && !skipMask;
            this.HasAnyEarBoneConductionMask = toneAudiometryViewModels.Any(
                    x => x.ConductionType == ConductionTypes.BoneConduction && x.HasMask)
                                               && !skipMask;
            // UCL and MCL are found through the sub-measurement type, not through the conduction
            // type.
            this.HasAnyEarUcl = toneAudiometryViewModels.Any(x => x.SubMeasurementType == SubMeasurementTypesEnum.Ucl);
            this.HasAnyEarMcl = toneAudiometryViewModels.Any(x => x.SubMeasurementType == SubMeasurementTypesEnum.Mcl);
            // The skip flag turns off only the flag; the same averages object is still passed to
            // both collections.
            this.HasAnyEarPureToneAverages = pureToneAverages.HasAnyData && !skipPureToneAverages;
            // Must follow every flag assignment above, because this Synchronize overload adds one
            // row per true flag to each ear.
            this.Synchronize(ref leftViewModels, ref rightViewModels);

            // The options take the flags that hold after padding; HasAnyEarHighFrequencies was set
            // earlier, while RawViewModels was being filled.
            var options = new AudiogramOptions(
                this.HasAnyEarAirConductionMask.GetValueOrDefault(),
                this.HasAnyEarBoneConductionMask.GetValueOrDefault(),
                this.HasAnyEarInsertPhonesMask.GetValueOrDefault(),
                this.HasAnyEarPureToneAverages.GetValueOrDefault(),
                this.HasAnyEarHighFrequencies.GetValueOrDefault());
            // The left ear's collection gets the padded left rows and then the shared binaural
            // rows.
            this.LeftViewModel = new ToneAudiometryCollectionViewModel(
                leftViewModels.Concat(binauralViewModels),
                this.DeviceViewModel,
                this.MeasurementType,
                pureToneAverages,
                options,
                EarSide.Left);
            this.RightViewModel = new ToneAudiometryCollectionViewModel(
                rightViewModels.Concat(binauralViewModels),
                this.DeviceViewModel,
                this.MeasurementType,
                pureToneAverages,
                options,
                EarSide.Right);
        }

        /// <summary>
        /// Speech results are not padded: each ear gets only its own view models plus the binaural
        /// ones, so the two ears can have different row counts.
        /// </summary>
        private void SetSpeechAudiometryViewModels()
        {
            var speechAudiometryViewModels = this.RawViewModels.OfType<SpeechAudiometryViewModel>().ToList();
            var leftViewModels =
                speechAudiometryViewModels.GetLeftViewModels().OfType<SpeechAudiometryViewModel>();
            var rightViewModels =
                speechAudiometryViewModels.GetRightViewModels().OfType<SpeechAudiometryViewModel>();
            var binauralViewModels =
                speechAudiometryViewModels.GetBinauralViewModels().OfType<SpeechAudiometryViewModel>().ToList();

            this.LeftViewModel = new SpeechAudiometryCollectionViewModel(
                leftViewModels.Concat(binauralViewModels),
                EarSide.Left,
                this.DeviceViewModel,
                this.MeasurementType);
            this.RightViewModel = new SpeechAudiometryCollectionViewModel(
                rightViewModels.Concat(binauralViewModels),
                EarSide.Right,
                this.DeviceViewModel,
                this.MeasurementType);
        }

        /// <summary>
        /// Uses the last SISI view model of each ear, so a repeated test replaces earlier ones; the
        /// missing side, if any, is then filled with a placeholder built from the other side.
        /// </summary>
        private void SetSisiAudiometryViewModels()
        {
            var sisiAudiometryViewModels = this.RawViewModels.OfType<SisiAudiometryViewModel>().ToList();
            EarMeasurementViewModel leftViewModel =
                sisiAudiometryViewModels.GetLeftViewModels().OfType<SisiAudiometryViewModel>().LastOrDefault();
            EarMeasurementViewModel rightViewModel =
                sisiAudiometryViewModels.GetRightViewModels().OfType<SisiAudiometryViewModel>().LastOrDefault();
            // After padding, both ears' SISI view models update which result frequencies are
            // available from the device view model; a placeholder that is not a
            // SisiAudiometryViewModel is skipped by the `as` cast.
            Synchronize(ref leftViewModel, ref rightViewModel);
            (leftViewModel as SisiAudiometryViewModel)?.UpdateResultFrequencyAvailabilities(this.DeviceViewModel);
            (rightViewModel as SisiAudiometryViewModel)?.UpdateResultFrequencyAvailabilities(this.DeviceViewModel);

            this.LeftViewModel = leftViewModel;
            this.RightViewModel = rightViewModel;
        }

        /// <summary>
        /// Single needs exactly one view model per ear. CreateViewModels yields exactly one left
        /// and one right tone decay view model when tone decay data exists; with no such data
        /// Single throws InvalidOperationException.
        /// </summary>
        private void SetToneDecayAudiometryViewModels()
        {
            var toneDecayViewModels = this.RawViewModels.OfType<ToneDecayAudiometryViewModel>().ToList();
            this.LeftViewModel =
                toneDecayViewModels.Single(t => EarSide.Left == t.EarSide);
            this.RightViewModel =
                toneDecayViewModels.Single(t => EarSide.Right == t.EarSide);
        }

        /// <summary>
        /// Like tone decay, this needs the two per-ear MLB collections that CreateViewModels yields
        /// when MLB data exists; otherwise Single throws InvalidOperationException.
        /// </summary>
        private void SetMlbAudiometryViewModels()
        {
            var mlbViewModels = this.RawViewModels.OfType<MlbAudiometryCollectionViewModel>().ToList();
            this.LeftViewModel = mlbViewModels.Single(t => EarSide.Left == t.EarSide);
            this.RightViewModel = mlbViewModels.Single(t => EarSide.Right == t.EarSide);
        }

        /// <summary>
        /// Always yields exactly four entries, taken by position and padded with placeholders; for
        /// example, two stored results give the two results followed by two new
        /// NullAblbAudiometryViewModel instances, and any results past the fourth are dropped.
        /// </summary>
        private IEnumerable<EarMeasurementViewModel> GetAblbAudiometryViewModels()
        {
            var viewModels = this.RawViewModels.OfType<AblbAudiometryViewModel>().ToList();
            for (var i = 0; i < 4; i++)
            {
                yield return viewModels.ElementAtOrDefault(i)
                             ?? new NullAblbAudiometryViewModel(this.DeviceViewModel);
            }
        }

        #region Method "CreateViewModels(...)"

        /// <summary>
        /// A lazy iterator that yields, in this order: tympanograms, then reflexes, then reflex
        /// decays, then intact ETF and then perforated ETF view models. Nothing runs until the
        /// caller enumerates it.
        /// </summary>
        private IEnumerable<EarMeasurementViewModel> CreateViewModels(
            IImpedanceMeasurements measurements,
            bool isRoundingDown,
            bool hasMultipleColors,
            bool supportsAutoZoom,
            bool skipReflexes)
        {
            if (measurements.HasTympanometry)
            {
                foreach (var tympanometry in measurements.Tympanograms)
                {
                    yield return new TympanometryViewModel(tympanometry, isRoundingDown, supportsAutoZoom);
                }

                // Reflexes are read only inside the tympanometry branch, so reflex data without
                // tympanometry produces no reflex view models.
                if (measurements.HasReflexes && skipReflexes == false)
                {
                    // When the data has no tympanogram frequency, 226 is passed to each reflex
                    // view model instead.
                    var tympFrequency = measurements.TympanogramFrequency ?? 226;

                    foreach (var tympReflex in measurements.Reflexes)
                    {
                        yield return new ReflexViewModel(tympReflex, tympFrequency, isRoundingDown);
                    }
                }
            }

            // Reflex decays do not depend on tympanometry and are yielded whenever they exist.
            if (measurements.HasReflexDecays)
            {
                foreach (var reflexDecay in measurements.ReflexDecays)
                {
                    yield return new ReflexDecayViewModel(reflexDecay, isRoundingDown);
                }
            }

            // Etf1 entries become intact ETF view models, and only these also get the colour and
            // auto-zoom options.
            if (measurements.HasEtfIntact)
            {
                foreach (ETF1 etfIntact in measurements.Etf1s)
                {
                    yield return new EtfIntactViewModel(
                        etfIntact,
                        isRoundingDown,
                        hasMultipleColors,
                        supportsAutoZoom);
                }
            }

            // Etf2 entries become perforated ETF view models, which take only the rounding option.
            if (measurements.HasEtfPerforated)
            {
                foreach (ETF2 etfPerforated in measurements.Etf2s)
                {
                    yield return new EtfPerforatedViewModel(etfPerforated, isRoundingDown);
                }
            }
        }

        /// <summary>
        /// A lazy iterator whose sections are independent: each kind of audiometry the data reports
        /// is yielded in turn, so one record can produce several kinds of view model.
        /// </summary>
        private IEnumerable<EarMeasurementViewModel> CreateViewModels(
            IAudiometryMeasurements measurements,
            bool skipHighFrequencies)
        {
            if (measurements.HasManualToneAudiometry || measurements.HasSecondaryManualToneAudiometry
                || measurements.HasAutomaticToneAudiometry)
            {
                // Set before the first tone view model is yielded, so every tone view model
                // receives the same value; it is true only when some tone audiometry has
                // high-frequency thresholds and the caller did not skip them.
                this.HasAnyEarHighFrequencies = !skipHighFrequencies
                                                && measurements.ToneAudiometries.Any(
                                                    x => x.Thresholds.HasHighFrequencies());
                foreach (var toneAudiometry in measurements.ToneAudiometries)
                {
                    yield return new ToneAudiometryViewModel(toneAudiometry, this.HasAnyEarHighFrequencies.GetValueOrDefault());
                }
            }

            if (measurements.HasAblbAudiometry)
            {
                foreach (var ablbAudiometry in measurements.AblbAudiometries)
                {
                    yield return new AblbAudiometryViewModel(ablbAudiometry, this.DeviceViewModel);
                }
            }

            // Both per-ear MLB collections are built from the same full list of MLB results and
            // differ only in the ear side passed in.
            if (measurements.HasMlbAudiometry)
            {
                yield return new MlbAudiometryCollectionViewModel(
                    measurements.MlbAudiometries,
                    EarSide.Left,
                    this.DeviceViewModel);
                yield return new MlbAudiometryCollectionViewModel(
                    measurements.MlbAudiometries,
                    EarSide.Right,
                    this.DeviceViewModel);
            }

            if (measurements.HasSpeechAudiometry)
            {
                foreach (var speechAudiometry in measurements.SpeechAudiometries)
                {
                    // Freiburger tests get their own view model type; every other speech test
                    // becomes a plain SpeechAudiometryViewModel.
                    var speechAudiometryFreiburger = speechAudiometry as Freiburger;
                    if (speechAudiometryFreiburger != null)
                    {
                        yield return new FreiburgerAudiometryViewModel(speechAudiometryFreiburger);
                    }
                    else
                    {
                        yield return new SpeechAudiometryViewModel(speechAudiometry);
                    }
                }
            }

            if (measurements.HasQuickSinAudiometry)
            {
                foreach (var quickSinAudiometry in measurements.QuickSinAudiometries)
                {
                    yield return new QuickSinViewModel(quickSinAudiometry);
                }
            }

            if (measurements.HasSisiAudiometry)
            {
                // It is expected that only a view performed per ear. However, if the user tries to repeat the current
                // or any other measurement, there could be multiple tests.
                foreach (var sisiAudiometry in measurements.SisiAudiometries)
                {
                    yield return new SisiAudiometryViewModel(sisiAudiometry);
                }
            }

            // One view model per ear is yielded, each given the full list of tone decay results
            // and its ear side, which SetToneDecayAudiometryViewModels relies on.
            if (measurements.HasToneDecayAudiometry)
            {
                yield return new ToneDecayAudiometryViewModel(
                    EarSide.Left,
                    measurements.ToneDecayAudiometries);
                yield return new ToneDecayAudiometryViewModel(
                    EarSide.Right,
                    measurements.ToneDecayAudiometries);
            }

            // One view model is yielded for each Langenbeck result.
            if (measurements.HasLangenbeckAudiometry)
            {
                foreach (var langenbeckAudiometry in measurements.LangenbeckAudiometries)
                {
                    yield return new LangenbeckAudiometryViewModel(langenbeckAudiometry);
                }
            }
        }

        /// <summary>
        /// Yields one view model per otoacoustic emission result, and nothing when HasData reports
        /// no OAE data.
        /// </summary>
        private IEnumerable<EarMeasurementViewModel> CreateViewModels(IOaeMeasurements measurements)
        {
            if (measurements.HasData<IOaeMeasurements>())
            {
                foreach (var otoacousticEmissions in measurements.OtoacousticEmissions)
                {
                    yield return new OaeViewModel(otoacousticEmissions);
                }
            }
        }

        #endregion

        #region Method "CreateNullViewModels(...)"

        /// <summary>
        /// Mostly yields only right-ear placeholders; the grouping step's Synchronize then creates
        /// the matching left-ear ones, so both ears end up with the same placeholder shape. Any
        /// type not listed throws InvalidEnumArgumentException when enumerated.
        /// </summary>
        private IEnumerable<EarMeasurementViewModel> CreateNullViewModels(
            MeasurementTypeEnum measurementType,
            bool? tympanometryIsUncompensated)
        {
            switch (measurementType)
            {
                case MeasurementTypeEnum.ImpedanceTympanogramMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfMeasurement:
                    // The tympanogram placeholder carries the uncompensated setting so that it is
                    // drawn the same way the device would draw real data.
                    yield return NullTympanogramViewModel.Create(
                        measurementType,
                        EarSide.Right,
                        tympanometryIsUncompensated);
                    break;
                case MeasurementTypeEnum.ImpedanceReflexMeasurement:
                case MeasurementTypeEnum.ImpedanceReflexDecayMeasurement:
                case MeasurementTypeEnum.ImpedanceEtfIntactMeasurement:
                    // Reflex, reflex-decay and intact ETF types all start from a single impedance
                    // placeholder of the requested type.
                    yield return NullImpedanceViewModel.Create(measurementType, EarSide.Right);
                    break;
                case MeasurementTypeEnum.ImpedanceTympanogramAndReflexMeasurement:
                    // The combined type needs both parts: a tympanogram-only placeholder for the
                    // tympanogram and a placeholder of the combined type for the reflex side.
                    yield return NullTympanogramViewModel.Create(
                        MeasurementTypeEnum.ImpedanceTympanogramMeasurement,
                        EarSide.Right,
                        tympanometryIsUncompensated);
                    yield return NullImpedanceViewModel.Create(measurementType, EarSide.Right);
                    break;
                case MeasurementTypeEnum.ToneAudiometry:
                    // The single placeholder is an unaided air-conduction row with no
                    // sub-measurement, no mask and no high frequencies, so the padded audiogram
                    // shows one empty air-conduction row per ear.
                    yield return NullAudiometryViewModel.Create(
                        EarSide.Right,
                        SubMeasurementTypesEnum.Null,
                        ConductionTypes.AirConduction,
                        ConditionEnum.Unaided,
                        ThresholdMethodEnum.GinanClinical,
                        false,
                        false);
                    break;
                case MeasurementTypeEnum.SpeechAudiometry:
                case MeasurementTypeEnum.SpeechAudiometryFreiburger:
                case MeasurementTypeEnum.QuickSinAudiometry:
                    // Like a record without these tests: no view models, the ears' collections stay empty.
                    break;
                case MeasurementTypeEnum.SisiAudiometry:
                    // An air-conduction SISI placeholder for the right ear;
                    // SetSisiAudiometryViewModels creates the left one from it.
                    yield return NullSisiAudiometryViewModel.Create(EarSide.Right, ConductionTypes.AirConduction);
                    break;
                case MeasurementTypeEnum.OaeTranscientAndDistortionProductOaeMeasurement:
                    // Reads the display type from the device settings, which works because
                    // DeviceViewModel is assigned before the list is enumerated.
                    yield return NullOaeViewModel.Create(
                        EarSide.Right,
                        this.DeviceViewModel.SettingsViewModel.DisplayType.ToInstrumentGraphType());
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(measurementType));
            }
        }

        #endregion

        #region Method "Synchronize(...)"

        /// <summary>
        /// The left and the right view model share the same data (Impedance and Reflex) and need to be synchronized.
        /// </summary>
        /// <param name="leftViewModel">The left view model.</param>
        /// <param name="rightViewModel">The right view model.</param>
        private static void Synchronize(
            ref EarMeasurementViewModel leftViewModel,
            ref EarMeasurementViewModel rightViewModel)
        {
            // When only one ear is missing, it is filled with an opposite-side placeholder built
            // from the other ear; when both are present nothing changes. When both are null, the
            // null passed in matches no case in CreateOppositeNullViewModel and an
            // ArgumentException is thrown.
            if (leftViewModel == null)
            {
                leftViewModel = CreateOppositeNullViewModel(rightViewModel);
            }
            else if (rightViewModel == null)
            {
                rightViewModel = CreateOppositeNullViewModel(leftViewModel);
            }
        }

        /// <summary>
        /// Creates an opposite null view model.
        /// </summary>
        /// <param name="otherViewModel">The other view model.</param>
        /// <returns>A view model.</returns>
        /// <exception cref="ArgumentException">Unknown view model.</exception>
        private static EarMeasurementViewModel CreateOppositeNullViewModel(EarMeasurementViewModel otherViewModel)
        {
            // Cases are tested in order and the first match wins, so each view model is handled by
            // the first type it matches; null matches no case and falls to the default.
            switch (otherViewModel)
            {
                case TympanogramViewModel tympanogram:
                    return NullTympanogramViewModel.CreateOpposite(tympanogram);
                case ImpedanceViewModel impedance:
                    return NullImpedanceViewModel.CreateOpposite(impedance);
                case ToneAudiometryViewModel toneAudiometry:
                    return NullAudiometryViewModel.CreateOpposite(toneAudiometry);
                case SisiAudiometryViewModel sisiAudiometry:
                    return NullSisiAudiometryViewModel.CreateOpposite(sisiAudiometry);
                case OaeViewModel otoacousticEmissions:
                    return NullOaeViewModel.CreateOpposite(otoacousticEmissions);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Pads both ears' reflex or reflex-decay rows to the same list of stimuli and modes, so
        /// row i of the left ear and row i of the right ear describe the same stimulus. For
        /// example, with both flags true, left holding only ipsi at one frequency and right holding
        /// ipsi and contra at that frequency, the result is left [ipsi, contra placeholder] and
        /// right [ipsi, contra].
        /// </summary>
        private void Synchronize(
            ref IEnumerable<ImpedanceViewModel> leftViewModels,
            ref IEnumerable<ImpedanceViewModel> rightViewModels)
        {
            // Existing lists are reused as they are, and lazy sequences are materialized once,
            // because the inputs are enumerated again for every stimulus below.
            var inputLeft = leftViewModels is IList<ImpedanceViewModel> leftList
                ? leftList
                : leftViewModels.ToList();
            var inputRight = rightViewModels is IList<ImpedanceViewModel> rightList
                ? rightList
                : rightViewModels.ToList();

            var leftResultCollection = new List<ImpedanceViewModel>();
            var rightResultCollection = new List<ImpedanceViewModel>();
            // The measurement type for every placeholder is taken from the first view model found,
            // left ear first.
            var viewModel = inputLeft.Concat(inputRight).FirstOrDefault();
            // The first reflex-decay view model, if any, gives every placeholder its view
            // direction and duration; without one they are false and 0.
            var moreImpedanceViewModel = inputLeft.Concat(inputRight).OfType<ReflexDecayViewModel>().FirstOrDefault();
            // When both ears are empty, both results are empty lists and the caller's sequences
            // are still replaced.
            if (viewModel != null)
            {
                var measurementType = viewModel.MeasurementType;
                var isViewReversed = moreImpedanceViewModel?.IsViewReversed ?? false;
                var duration = moreImpedanceViewModel?.Duration ?? 0;
                // Distinct on the anonymous pair sets the row order by first appearance, left ear
                // before right.
                foreach (var stimulus in inputLeft.Concat(inputRight).Select(
                    x => new
                             {
                                 x.StimulusType,
                                 x.Frequency
                             }).Distinct())
                {
                    // Frequency stimuli, and in reflex-decay measurements stimulus type 0 as well,
                    // are matched by frequency and get rows only for modes whose flag is true;
                    // every other stimulus type takes the else branch.
                    if (StimulusType.Frequency == stimulus.StimulusType
                        || (MeasurementTypeEnum.ImpedanceReflexDecayMeasurement == measurementType
                            && stimulus.StimulusType == 0))
                    {
                        if (this.HasAnyEarIpsiCollection.GetValueOrDefault())
                        {
                            // The first existing view model with the same frequency and ipsi mode
                            // is used, otherwise the placeholder; the placeholder is built on
                            // every call, even when it is not needed.
                            leftResultCollection.Add(
                                inputLeft.Where(
                                    x => stimulus.Frequency.CompareTo(x.Frequency) == 0
                                         && ReflexModeEnum.Ipsi == x.ReflexMode).DefaultIfEmpty(
                                    NullImpedanceViewModel.Create(
                                        measurementType,
                                        EarSide.Left,
                                        stimulus.Frequency,
                                        stimulus.StimulusType,
                                        ReflexModeEnum.Ipsi,
                                        duration,
                                        isViewReversed)).FirstOrDefault());
                            rightResultCollection.Add(
                                inputRight.Where(
                                    x => stimulus.Frequency.CompareTo(x.Frequency) == 0
                                         && ReflexModeEnum.Ipsi == x.ReflexMode).DefaultIfEmpty(
                                    NullImpedanceViewModel.Create(
                                        measurementType,
                                        EarSide.Right,
                                        stimulus.Frequency,
                                        stimulus.StimulusType,
                                        ReflexModeEnum.Ipsi,
                                        duration,
                                        isViewReversed)).FirstOrDefault());
                        }

                        // Contralateral rows follow the same pattern, so an ear gets a contra row
                        // whenever either ear had any contra reflex.
                        if (this.HasAnyEarContraCollection.GetValueOrDefault())
                        {
                            leftResultCollection.Add(
                                inputLeft.Where(
                                    x => stimulus.Frequency.CompareTo(x.Frequency) == 0
                                         && ReflexModeEnum.Contra == x.ReflexMode).DefaultIfEmpty(
                                    NullImpedanceViewModel.Create(
                                        measurementType,
                                        EarSide.Left,
                                        stimulus.Frequency,
                                        stimulus.StimulusType,
                                        ReflexModeEnum.Contra,
                                        duration,
                                        isViewReversed)).FirstOrDefault());
                            rightResultCollection.Add(
                                inputRight.Where(
                                    x => stimulus.Frequency.CompareTo(x.Frequency) == 0
                                         && ReflexModeEnum.Contra == x.ReflexMode).DefaultIfEmpty(
                                    NullImpedanceViewModel.Create(
                                        measurementType,
                                        EarSide.Right,
                                        stimulus.Frequency,
                                        stimulus.StimulusType,
                                        ReflexModeEnum.Contra,
                                        duration,
                                        isViewReversed)).FirstOrDefault());
                        }
                    }
                    else
                    {
                        // Non-frequency stimuli are matched by stimulus type only, ignoring
                        // frequency, and always get both an ipsi and a contra row for each ear,
                        // whatever the two flags say.
                        leftResultCollection.Add(
                            inputLeft.Where(
                                x => stimulus.StimulusType == x.StimulusType
                                     && ReflexModeEnum.Ipsi == x.ReflexMode).DefaultIfEmpty(
                                NullImpedanceViewModel.Create(
                                    measurementType,
                                    EarSide.Left,
                                    stimulus.Frequency,
                                    stimulus.StimulusType,
                                    ReflexModeEnum.Ipsi,
                                    duration,
                                    isViewReversed)).FirstOrDefault());
                        leftResultCollection.Add(
                            inputLeft.Where(
                                x => stimulus.StimulusType == x.StimulusType
                                     && ReflexModeEnum.Contra == x.ReflexMode).DefaultIfEmpty(
                                NullImpedanceViewModel.Create(
                                    measurementType,
                                    EarSide.Left,
                                    stimulus.Frequency,
                                    stimulus.StimulusType,
                                    ReflexModeEnum.Contra,
                                    duration,
                                    isViewReversed)).FirstOrDefault());

                        rightResultCollection.Add(
                            inputRight.Where(
                                x => stimulus.StimulusType == x.StimulusType
                                     && ReflexModeEnum.Ipsi == x.ReflexMode).DefaultIfEmpty(
                                NullImpedanceViewModel.Create(
                                    measurementType,
                                    EarSide.Right,
                                    stimulus.Frequency,
                                    stimulus.StimulusType,
                                    ReflexModeEnum.Ipsi,
                                    duration,
                                    isViewReversed)).FirstOrDefault());
                        rightResultCollection.Add(
                            inputRight.Where(
                                x => stimulus.StimulusType == x.StimulusType
                                     && ReflexModeEnum.Contra == x.ReflexMode).DefaultIfEmpty(
                                NullImpedanceViewModel.Create(
                                    measurementType,
                                    EarSide.Right,
                                    stimulus.Frequency,
                                    stimulus.StimulusType,
                                    ReflexModeEnum.Contra,
                                    duration,
                                    isViewReversed)).FirstOrDefault());
                    }
                }
            }

            // The caller's variables now point to the padded lists, which have equal length and
            // the same row order.
            leftViewModels = leftResultCollection;
            rightViewModels = rightResultCollection;
        }

        /// <summary>
        /// Pads both ears to a fixed row order: air conduction, insert phones, bone conduction,
        /// unaided sound field, aided sound field, UCL and MCL. A row kind appears for both ears
        /// whenever its flag is true; for example, left with air and bone and right with air only
        /// gives both ears an air row and a bone row.
        /// </summary>
        private void Synchronize(
            ref IEnumerable<ToneAudiometryViewModel> leftViewModels,
            ref IEnumerable<ToneAudiometryViewModel> rightViewModels)
        {
            // Lists are reused and lazy sequences are materialized once, because each input is
            // searched once per row kind.
            var inputLeft = leftViewModels is IList<ToneAudiometryViewModel> leftList
                ? leftList
                : leftViewModels.ToList();
            var inputRight = rightViewModels is IList<ToneAudiometryViewModel> rightList
                ? rightList
                : rightViewModels.ToList();

            var leftResultCollection = new List<ToneAudiometryViewModel>();
            var rightResultCollection = new List<ToneAudiometryViewModel>();
            // When neither ear has a tone view model, both results stay empty.
            var viewModel = inputLeft.Concat(inputRight).FirstOrDefault();
            if (viewModel != null)
            {
                // One threshold method, taken from the first view model with the left ear first,
                // is passed to every row so that any placeholder matches it.
                var thresholdMethod = viewModel.ThresholdMethod;
                var hasAnyEarHighFrequencies = this.HasAnyEarHighFrequencies.GetValueOrDefault();
                // Each row asks the helper for the entry of that ear, conduction type and
                // condition, passing the mask flag of that conduction type.
                if (this.HasAnyEarAirConduction.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetMeasurementOrNullViewModel(
                            EarSide.Left,
                            ConductionTypes.AirConduction,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarAirConductionMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetMeasurementOrNullViewModel(
                            EarSide.Right,
                            ConductionTypes.AirConduction,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarAirConductionMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                }

                if (this.HasAnyEarInsertPhones.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetMeasurementOrNullViewModel(
                            EarSide.Left,
                            ConductionTypes.InsertPhones,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarInsertPhonesMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetMeasurementOrNullViewModel(
                            EarSide.Right,
                            ConductionTypes.InsertPhones,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarInsertPhonesMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                }

                if (this.HasAnyEarBoneConduction.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetMeasurementOrNullViewModel(
                            EarSide.Left,
                            ConductionTypes.BoneConduction,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarBoneConductionMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetMeasurementOrNullViewModel(
                            EarSide.Right,
                            ConductionTypes.BoneConduction,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            this.HasAnyEarBoneConductionMask.GetValueOrDefault(),
                            hasAnyEarHighFrequencies));
                }

                // Sound field rows are always requested without mask, whatever the mask flags are.
                if (this.HasAnyEarSoundField.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetMeasurementOrNullViewModel(
                            EarSide.Left,
                            ConductionTypes.SoundField,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            false,
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetMeasurementOrNullViewModel(
                            EarSide.Right,
                            ConductionTypes.SoundField,
                            ConditionEnum.Unaided,
                            thresholdMethod,
                            false,
                            hasAnyEarHighFrequencies));
                }

                // Aided rows are sound field rows with the aided condition, so they sit beside the
                // unaided sound field row rather than replacing it.
                if (this.HasAnyEarAided.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetMeasurementOrNullViewModel(
                            EarSide.Left,
                            ConductionTypes.SoundField,
                            ConditionEnum.Aided,
                            thresholdMethod,
                            false,
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetMeasurementOrNullViewModel(
                            EarSide.Right,
                            ConductionTypes.SoundField,
                            ConditionEnum.Aided,
                            thresholdMethod,
                            false,
                            hasAnyEarHighFrequencies));
                }

                // UCL and MCL rows are looked up by sub-measurement type instead of conduction and
                // condition.
                if (this.HasAnyEarUcl.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetSubMeasurementOrNullViewModel(
                            EarSide.Left,
                            SubMeasurementTypesEnum.Ucl,
                            thresholdMethod,
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetSubMeasurementOrNullViewModel(
                            EarSide.Right,
                            SubMeasurementTypesEnum.Ucl,
                            thresholdMethod,
                            hasAnyEarHighFrequencies));
                }

                if (this.HasAnyEarMcl.GetValueOrDefault())
                {
                    leftResultCollection.Add(
                        inputLeft.GetSubMeasurementOrNullViewModel(
                            EarSide.Left,
                            SubMeasurementTypesEnum.Mcl,
                            thresholdMethod,
                            hasAnyEarHighFrequencies));
                    rightResultCollection.Add(
                        inputRight.GetSubMeasurementOrNullViewModel(
                            EarSide.Right,
                            SubMeasurementTypesEnum.Mcl,
                            thresholdMethod,
                            hasAnyEarHighFrequencies));
                }
            }

            leftViewModels = leftResultCollection;
            rightViewModels = rightResultCollection;
        }

        #endregion

        #region Zoom

        /// <summary>
        /// Registers the events.
        /// </summary>
        private void RegisterEvents()
        {
            // Each tympanogram's zoom request is routed to this provider, which applies it to all
            // of them.
            foreach (var tympanogramViewModel in this.TympanogramViewModels)
            {
                tympanogramViewModel.ZoomStateChangeRequested += this.TympanogramViewModel_ZoomStateChangeRequested;
            }
        }

        /// <summary>
        /// Unregisters the events.
        /// </summary>
        private void UnregisterEvents()
        {
            // Removes exactly the handler that RegisterEvents added, from the tympanograms that
            // the iterator yields now.
            foreach (var tympanogramViewModel in this.TympanogramViewModels)
            {
                tympanogramViewModel.ZoomStateChangeRequested -= this.TympanogramViewModel_ZoomStateChangeRequested;
            }
        }

        /// <summary>
        /// Checks the zoom y.
        /// </summary>
        private void CheckZoomY()
        {
            // The shared range must be set before each tympanogram checks its Y zoom against it.
            this.UpdateSharedDataRange();
            foreach (var tympanogramViewModel in this.TympanogramViewModels)
            {
                tympanogramViewModel.CheckZoomY();
            }
        }

        /// <summary>
        /// Merges every tympanogram's range into one and writes it back to all of them, so both
        /// ears use the same Y scale. For example, ranges (-0.3, 1.2) and (0.1, 2.1) widen to
        /// (-0.31, 2.11) and round outward to (-0.5, 2.5); with no tympanograms the result is (0,
        /// 1.5).
        /// </summary>
        private void UpdateSharedDataRange()
        {
            // The seed (0, 1.5) is the smallest range the result can have, because values are only
            // ever widened from it.
            var sharedDataRange = this.TympanogramViewModels.Aggregate(
                (Min: 0.0, Max: 1.5),
                (range, t) =>
                    {
                        // The 0.01 margin moves a bound that already sits on a half step past it,
                        // so the rounding below widens it by one more step; for example, a maximum
                        // of exactly 1.5 becomes 1.51 and rounds up to 2.0.
                        range.Min = Math.Min(range.Min, t.SharedDataRange.Min - 0.01);
                        range.Max = Math.Max(range.Max, t.SharedDataRange.Max + 0.01);
                        return range;
                    },
                range => (Min: 0.5 * Math.Floor(2 * range.Min), Max: 0.5 * Math.Ceiling(2 * range.Max)));

            // The merged range is computed in full before this write, so changing SharedDataRange
            // here cannot affect the values that were read.
            this.TympanogramViewModels.ForEach(t => t.SharedDataRange = sharedDataRange);
        }

        /// <summary>
        /// Tympanogram view model zoom state changed.
        /// </summary>
        /// <param name="zoom">The zoom enum being swapped to.</param>
        private void TympanogramViewModel_ZoomStateChangeRequested(ZoomEnum zoom)
        {
            // A zoom request from any tympanogram is applied to every one of them, so both ears
            // always show the same Y zoom.
            foreach (var tympanogramViewModel in this.TympanogramViewModels)
            {
                tympanogramViewModel.UpdateZoomY(zoom);
            }
        }

        #endregion
    }
}
