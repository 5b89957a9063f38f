/*
 * Drives a form that generates simulated pure-tone audiometry data for one ear side. A shared
 * template tone carries the display settings, ear side and threshold method into every generated
 * tone, and the measurement-type checkboxes decide which tones are built. Reset must run first
 * with a device: it sets which checkboxes are visible and ticked and which frequencies are
 * available, then clears the table. After that, checkbox changes, the update command and frequency
 * changes call Update. Update regenerates Model through ToneGenerator and rebuilds the view model
 * the form shows. LoadModel instead shows existing tones and syncs the checkboxes to them without
 * regenerating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <summary>
    /// The grid shown depends on the ear side. Inserts use a TestDataViewModel; every other side
    /// uses a ToneAudiometryCollectionViewModel.
    /// </summary>
    public class AudiometryFormViewModel : FormViewModel
    {
        #region Private Fields

        /// <summary>
        /// Frequency lists handed to ToneGenerator for every tone. Reset fills them and
        /// AvailableFrequenciesChanged replaces them.
        /// </summary>
        private int[] m_availableAirFrequencies;
        private int[] m_availableBoneFrequencies;
        private int[] m_availableHwFrequencies;
        /// <summary>
        /// While true, Update returns at once. LoadModel sets it so that ticking checkboxes to
        /// match loaded tones does not regenerate Model and overwrite those tones.
        /// </summary>
        private bool m_stopUpdating;
        /// <summary>
        /// Copied from DeviceInformation in Reset. It gates the bone frequencies, the default mask
        /// ticks and SupportChangeMeasurementTypes.
        /// </summary>
        private bool m_isBcAndMaskingSupported;

        #endregion

        /// <summary>
        /// Template tone passed to ToneGenerator. The public SymbolSet, DisplayType, BCLineStyle,
        /// EarSide and ThresholdMethod properties read and write it directly, so their values reach
        /// every tone generated afterwards.
        /// </summary>
        private readonly Tone m_sharedDataModel;
        private bool? m_showEarSidesInterchanged;
        /// <summary>
        /// AC and insert-phone tones are generated with this transducer. BCTransducer is used for
        /// bone, sound-field and aided tones.
        /// </summary>
        public TransducerType ACTransducer { get; set; } = TransducerType.Automatic;
        public TransducerType BCTransducer { get; set; } = TransducerType.Bone;

        /// <summary>
        /// Only recalculated when the collection view model is rebuilt. On the Inserts path it
        /// keeps its last value.
        /// </summary>
        internal PureToneAverages PureToneAverages { get; private set; } = PureToneAverages.Null;

        /// <summary>
        /// The template is created before EarSide is assigned because the EarSide setter writes
        /// into it and calls ClearTable. That first ClearTable also gives Model a value before
        /// anything else reads it. ThresholdMethod is assigned only afterwards, so the empty tone
        /// made during construction carries Manual. AddMeasurementTypeItems comes last because the
        /// items it builds depend on EarSide.
        /// </summary>
        public AudiometryFormViewModel(EarSide earSide, ThresholdMethodEnum thresholdMethod)
        {
            MeasurementTypeItems = new List<AudiometryMeasurementTypeItem>();
            m_sharedDataModel = new Tone {ThresholdMethod = ThresholdMethodEnum.Manual};
            EarSide = earSide;
            ThresholdMethod = thresholdMethod;
            AddMeasurementTypeItems();
        }

        public AudiogramSymbolSetEnum SymbolSet
        {
            get => m_sharedDataModel.SymbolSet;
            set => m_sharedDataModel.SymbolSet = value;
        }

        public DisplayTypeEnum DisplayType
        {
            get => m_sharedDataModel.DisplayType;
            set => m_sharedDataModel.DisplayType = value;
        }

        public BCLineStyleEnum BCLineStyle
        {
            get => m_sharedDataModel.BoneLineStyle;
            set => m_sharedDataModel.BoneLineStyle = value;
        }

        /// <summary>
        /// Changing the side discards the current table, because ClearTable rebuilds Model as an
        /// empty placeholder. The checkbox items are not rebuilt here.
        /// </summary>
        public sealed override EarSide EarSide
        {
            get => m_sharedDataModel.EarSide;
            set
            {
                m_sharedDataModel.EarSide = value;
                OnPropertyChanged(nameof(EarSide));
                ClearTable();
            }
        }

        /// <summary>
        /// Pushes the value into the template for future tones and into each tone already in Model,
        /// so the existing grid follows without regeneration.
        /// </summary>
        public override bool? ShowEarSidesInterchanged
        {
            get => m_showEarSidesInterchanged;
            set
            {
                m_showEarSidesInterchanged = value;
                m_sharedDataModel.ShowEarSidesInterchanged = m_showEarSidesInterchanged = value;
                Model.ForEach(t => t.ShowEarSidesInterchanged = value);
            }
        }

        /// <summary>
        /// A new always-executable command is created on each read. Running it regenerates the
        /// table when the form is enabled and clears it otherwise.
        /// </summary>
        public ICommand UpdateTableCommand
        {
            get { return new SimpleCommand(() => true, UpdateTable); }
        }

        public ThresholdMethodEnum ThresholdMethod
        {
            get => m_sharedDataModel.ThresholdMethod;
            private set => m_sharedDataModel.ThresholdMethod = value;
        }

        protected ToneAudiometryCollectionViewModel ToneAudiometryCollectionViewModel { get; private set; }
        protected TestDataViewModel TestDataViewModel { get; private set; }

        /// <summary>
        /// Returns the view model matching the grid in use. UpdateDataViewModel raises the change
        /// notification for it after each rebuild.
        /// </summary>
        public object DataViewModel
        {
            get =>
                EarSide != EarSide.Inserts
                    ? ToneAudiometryCollectionViewModel
                    : TestDataViewModel as object;
        }

        public IList<AudiometryMeasurementTypeItem> MeasurementTypeItems { get; }
        public Tone[] Model { get; private set; }
        /// <summary>
        /// This is the same condition Reset uses to tick the AC and BC mask checkboxes by default.
        /// </summary>
        public bool SupportChangeMeasurementTypes =>
            m_isBcAndMaskingSupported && ThresholdMethod != ThresholdMethodEnum.ManualWithoutResult;

        public bool SupportsAdditionalHwSettings => CurrentDeviceType == DeviceEnum.Astera;
        public bool AcMeasurementIsEnabled => FormIsEnabled && GetHasMeasurement(MeasurementItemType.Air);
        public bool BcMeasurementIsEnabled => FormIsEnabled && GetHasMeasurement(MeasurementItemType.Bone);
        /// <summary>
        /// Adds the high frequencies only when the current Model already contains them. Reset reads
        /// this before it clears the table, so the tones present before the reset decide the
        /// result.
        /// </summary>
        private IEnumerable<int> AvailableFrequencies
        {
            get
            {
                return Model.HasHighFrequencies() == false
                    ? AudiometryDeviceSettingsViewModel.DefaultFrequencies
                    : AudiometryDeviceSettingsViewModel.DefaultFrequencies.Concat(
                        AudiometryDeviceSettingsViewModel.DefaultHighFrequencies);
            }
        }

        protected DeviceInformation DeviceInformation { get; private set; }

        /// <summary>
        /// Replaces the items and subscribes each one, so any change on an item reaches
        /// OnAudiometryMeasurementTypeItemPropertyChanged.
        /// </summary>
        public void AddMeasurementTypeItems()
        {
            MeasurementTypeItems.Clear();
            MeasurementTypeItems.AddRange(CreateMeasurementTypeItems());

            foreach (var item in MeasurementTypeItems)
            {
                item.PropertyChanged += OnAudiometryMeasurementTypeItemPropertyChanged;
            }
        }

        /// <summary>
        /// Keeps at least one measurement type ticked, then regenerates the table. Example: if only
        /// Air is ticked and the user unticks it, no item is left checked, so Air is re-ticked
        /// silently before Update runs.
        /// </summary>
        private void OnAudiometryMeasurementTypeItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as AudiometryMeasurementTypeItem;

            if (item != null && item.MeasurementCheckBoxViewModel.IsChecked == false)
            {
                if (MeasurementTypeItems.Any(i => i.MeasurementCheckBoxViewModel.IsChecked) == false)
                {
                    // The silent variant detaches this handler while it sets the box, so the
                    // re-tick does not re-enter this method.
                    SilentUpdateMeasurementCheckBox(item.MeasurementItemType, true, true);
                }
            }

            Update();
        }

        /// <summary>
        /// For Inserts, the Air item gets false for both flags and no Bone item is produced. Insert
        /// phones, sound field, aided, UCL and MCL are always produced. Items are lazily created in
        /// this fixed order.
        /// </summary>
        public IEnumerable<AudiometryMeasurementTypeItem> CreateMeasurementTypeItems()
        {
            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.Air,
                LanguageReader.Instance.GetString(StringIDEnum.StringAudioAudioprofileAC), EarSide != EarSide.Inserts,
                EarSide != EarSide.Inserts);

            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.InsertPhones, "IP", false,
                EarSide != EarSide.Inserts);

            if (EarSide != EarSide.Inserts)
            {
                yield return new AudiometryMeasurementTypeItem(MeasurementItemType.Bone,
                    LanguageReader.Instance.GetString(StringIDEnum.StringAudioAudioprofileBC), false, true);
            }

            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.SoundField,
                LanguageReader.Instance.GetString(StringIDEnum.StringAudioAudioprofileSF), false, true);

            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.Aided,
                LanguageReader.Instance.GetString(StringIDEnum.TouchToneTestResult_AidedAC), false, true);

            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.UCL,
                LanguageReader.Instance.GetString(StringIDEnum.TOUCH_TT_LoudnessUCL), false, true);

            yield return new AudiometryMeasurementTypeItem(MeasurementItemType.MCL,
                LanguageReader.Instance.GetString(StringIDEnum.TOUCH_TT_LoudnessMCL), false, true);
        }

        /// <summary>
        /// A measurement type with no item, such as Bone on Inserts, counts as not ticked.
        /// </summary>
        protected bool GetHasMeasurement(MeasurementItemType measurementItemType)
        {
            return MeasurementTypeItems.FirstOrDefault(i => measurementItemType == i.MeasurementItemType)
                       ?.MeasurementCheckBoxViewModel?.IsChecked ?? false;
        }

        /// <summary>
        /// Masking is never reported for Inserts, whatever the mask checkbox holds.
        /// </summary>
        protected bool GetHasMask(MeasurementItemType measurementItemType)
        {
            return EarSide == EarSide.Inserts ? false :
                MeasurementTypeItems.FirstOrDefault(i => measurementItemType == i.MeasurementItemType)
                    ?.MaskCheckBoxViewModel?.IsChecked ?? false;
        }

        /// <summary>
        /// Unlike SilentUpdateMeasurementCheckBox, this may raise the item's change event and so
        /// trigger the handler and Update.
        /// </summary>
        protected void UpdateMeasurementCheckBox(MeasurementItemType measurementItemType, bool isChecked)
        {
            var item = GetAudiometryMeasurementTypeItem(measurementItemType);

            if (item != null)
            {
                item.MeasurementCheckBoxViewModel.IsChecked = isChecked;
            }
        }

        private AudiometryMeasurementTypeItem GetAudiometryMeasurementTypeItem(MeasurementItemType measurementItemType)
        {
            return MeasurementTypeItems.FirstOrDefault(i => measurementItemType == i.MeasurementItemType);
        }

        protected void UpdateMaskCheckBox(MeasurementItemType measurementItemType, bool isChecked)
        {
            var item = GetAudiometryMeasurementTypeItem(measurementItemType);

            if (item != null)
            {
                item.MaskCheckBoxViewModel.IsChecked = isChecked;
            }
        }

        protected void SilentUpdateMeasurementCheckBox(MeasurementItemType measurementItemType, bool isChecked,
            bool isEnabled)
        {
            var item = GetAudiometryMeasurementTypeItem(measurementItemType);

            if (item == null)
            {
                return;
            }

            // Detaching and re-attaching around the assignment suppresses the handler for this
            // single change only.
            item.PropertyChanged -= OnAudiometryMeasurementTypeItemPropertyChanged;
            item.MeasurementCheckBoxViewModel.IsChecked = isChecked;
            item.PropertyChanged += OnAudiometryMeasurementTypeItemPropertyChanged;
        }

        /// <summary>
        /// Controls visibility only. Whether the box is ticked is set separately.
        /// </summary>
        private void UpdateMeasurementTypeItemStatus(MeasurementItemType measurementItemType, bool isAvailable)
        {
            var item = GetAudiometryMeasurementTypeItem(measurementItemType);

            if (item != null)
            {
                item.MeasurementCheckBoxViewModel.IsVisible = isAvailable;
            }
        }

        /// <summary>
        /// Visibility comes from the device type: Air always, insert phones for two device types,
        /// bone conduction for three, and sound field, aided, UCL and MCL for one. Default ticks
        /// and masks are then applied. Each non-silent tick can fire the item handler, so Update
        /// may run during this method.
        /// </summary>
        private void UpdateMeasurementTypeItems()
        {
            UpdateMeasurementTypeItemStatus(MeasurementItemType.Air, true);
            var insertPhonesAreAvailable = CurrentDeviceType == DeviceEnum.Astera ||
                                           CurrentDeviceType == DeviceEnum.Hearos;
            var boneConductionIsAvailable = CurrentDeviceType == DeviceEnum.Hearosscan ||
                                            CurrentDeviceType == DeviceEnum.Astera ||
                                            CurrentDeviceType == DeviceEnum.Hearos;

            var otherMeasurementTypesAreAvailable = CurrentDeviceType == DeviceEnum.Hearos;
            UpdateMeasurementTypeItemStatus(MeasurementItemType.InsertPhones, insertPhonesAreAvailable);
            UpdateMeasurementTypeItemStatus(MeasurementItemType.Bone, boneConductionIsAvailable);
            UpdateMeasurementTypeItemStatus(MeasurementItemType.SoundField, otherMeasurementTypesAreAvailable);
            UpdateMeasurementTypeItemStatus(MeasurementItemType.Aided, otherMeasurementTypesAreAvailable);
            UpdateMeasurementTypeItemStatus(MeasurementItemType.UCL, otherMeasurementTypesAreAvailable);
            UpdateMeasurementTypeItemStatus(MeasurementItemType.MCL, otherMeasurementTypesAreAvailable);

            UpdateMeasurementCheckBox(MeasurementItemType.Air, true);
            UpdateMeasurementCheckBox(MeasurementItemType.InsertPhones, false);
            // Bone is ticked by default only when the device reports BC and masking support,
            // matching m_isBcAndMaskingSupported.
            UpdateMeasurementCheckBox(MeasurementItemType.Bone, DeviceInformation.IsAudiometryBcAndMaskingSupported);
            UpdateMeasurementCheckBox(MeasurementItemType.SoundField,
                CurrentDeviceType.SupportsSoundFieldMeasurements());
            UpdateMeasurementCheckBox(MeasurementItemType.Aided, false);
            UpdateMeasurementCheckBox(MeasurementItemType.MCL, false);
            UpdateMeasurementCheckBox(MeasurementItemType.UCL, false);

            // Masks default to on for AC and BC only when masking is supported and results are
            // produced. Insert-phone masking always starts off.
            UpdateMaskCheckBox(MeasurementItemType.Air,
                m_isBcAndMaskingSupported && ThresholdMethod != ThresholdMethodEnum.ManualWithoutResult);
            UpdateMaskCheckBox(MeasurementItemType.InsertPhones, false);
            UpdateMaskCheckBox(MeasurementItemType.Bone,
                m_isBcAndMaskingSupported && ThresholdMethod != ThresholdMethodEnum.ManualWithoutResult);
        }

        /// <summary>
        /// The order matters. DeviceInformation and the device type must be set before
        /// UpdateMeasurementTypeItems reads them. The frequency lists are computed next.
        /// FormIsEnabled is set before the final ClearTable.
        /// </summary>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel, DeviceInformation deviceInformation)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            DeviceInformation = deviceInformation;
            m_isBcAndMaskingSupported = DeviceInformation.IsAudiometryBcAndMaskingSupported;
            UpdateMeasurementTypeItems();
            m_availableAirFrequencies = AvailableFrequencies.ToArray();

            // Without BC support the bone list is empty rather than null, so ToneGenerator always
            // receives an array.
            m_availableBoneFrequencies = m_isBcAndMaskingSupported
                ? AvailableFrequencies.ToArray()
                : Enumerable.Empty<int>().ToArray();

            // Hardware frequencies are offered only when SupportsAdditionalHwSettings is true.
            // Otherwise the list is empty.
            m_availableHwFrequencies = SupportsAdditionalHwSettings
                ? AudiometryDeviceSettingsViewModel.DefaultFrequencies
                : Enumerable.Empty<int>().ToArray();

            // ManualWithoutResult disables the form, which makes Update a no-op and makes the
            // command clear the table.
            FormIsEnabled = ThresholdMethod != ThresholdMethodEnum.ManualWithoutResult;
            ClearTable();
        }

        private void UpdateTable()
        {
            if (FormIsEnabled)
            {
                Update();
            }
            else
            {
                ClearTable();
            }
        }

        /// <summary>
        /// Regenerates Model from the checkboxes, then shows the tones in the fixed filter order.
        /// Example: with Air and Bone ticked, Model gets an AC tone and a BC tone, and the grid
        /// lists AC before BC.
        /// </summary>
        public void Update()
        {
            if (!FormIsEnabled || m_stopUpdating)
            {
                return;
            }

            UpdateModel(false);
            UpdateDataViewModel(GetFilteredTones());
        }

        /// <summary>
        /// Inserts build a fresh test data set. Other sides wrap each tone with the high-frequency
        /// flag of the whole Model. Either way the DataViewModel change is announced.
        /// </summary>
        private void UpdateDataViewModel(IEnumerable<Tone> toneList)
        {
            if (EarSide == EarSide.Inserts)
            {
                UpdateTestDataViewModel(toneList);
            }
            else
            {
                UpdateCollectionViewModel(toneList.Select(
                        tone => new ToneAudiometryViewModel(tone, Model.HasHighFrequencies()))
                    .ToList());
            }

            OnPropertyChanged(nameof(DataViewModel));
        }

        /// <summary>
        /// Yields one tone per ticked type, in a fixed order. SF and aided share SF conduction and
        /// differ only by condition. UCL and MCL share TEN conduction and differ by measurement
        /// type.
        /// </summary>
        private IEnumerable<Tone> GetFilteredTones()
        {
            if (GetHasMeasurement(MeasurementItemType.Air))
            {
                yield return GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.AC,
                    ConditionEnum.Unspecified);
            }

            if (GetHasMeasurement(MeasurementItemType.InsertPhones))
            {
                yield return GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.IP,
                    ConditionEnum.Unspecified);
            }

            if (GetHasMeasurement(MeasurementItemType.Bone))
            {
                yield return GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.BC,
                    ConditionEnum.Unspecified);
            }

            if (GetHasMeasurement(MeasurementItemType.SoundField))
            {
                yield return GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.SF,
                    ConditionEnum.Unspecified);
            }

            if (GetHasMeasurement(MeasurementItemType.Aided))
            {
                yield return GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.SF,
                    ConditionEnum.Aided);
            }

            if (GetHasMeasurement(MeasurementItemType.UCL))
            {
                yield return GetTone(SubMeasurementTypesEnum.LoudnessUCL, ConductionTypes.TEN,
                    ConditionEnum.Unspecified);
            }

            if (GetHasMeasurement(MeasurementItemType.MCL))
            {
                yield return GetTone(SubMeasurementTypesEnum.LoudnessMCL, ConductionTypes.TEN,
                    ConditionEnum.Unspecified);
            }
        }

        /// <summary>
        /// The argument is enumerated several times, so callers pass a materialised list. The same
        /// support flag is passed for three settings. The high-frequency flag is true if any row
        /// has high-frequency thresholds.
        /// </summary>
        private void UpdateCollectionViewModel(IEnumerable<ToneAudiometryViewModel> viewModels)
        {
            PureToneAverages = viewModels.GetCalculatedPureToneAverages();

            ToneAudiometryCollectionViewModel = new ToneAudiometryCollectionViewModel(viewModels,
                PureToneAverages, DeviceInformation,
                MeasurementTypeEnum.Audiometry,
                SupportChangeMeasurementTypes, SupportChangeMeasurementTypes, SupportChangeMeasurementTypes,
                viewModels.Any(viewModel => viewModel.Thresholds.HasHighFrequencies()),
                EarSide);
        }

        private void UpdateTestDataViewModel(IEnumerable<Tone> toneList)
        {
            // A new builder is used on each call, stamped with the current time. OrEmpty lets a
            // null list yield an empty set.
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(DateTime.Now);
            testDataBuilder.AddToneAudiometryItems(toneList.OrEmpty().ToArray());
            TestDataViewModel = new TestDataViewModel(testDataBuilder.GetTestData());
        }

        /// <summary>
        /// Finds the Model tone matching all three keys. If none matches, or Model is null, it
        /// returns a blank manual tone with no thresholds for the current side, so the grid always
        /// gets a row.
        /// </summary>
        private Tone GetTone(SubMeasurementTypesEnum subMeasurementType, ConductionTypes conductionTypes,
            ConditionEnum condition)
        {
            return Model?.FirstOrDefault(m => conductionTypes == m.ConductionTypes &&
                                              subMeasurementType == m.MeasurementType &&
                                              condition == m.Condition) ?? new Tone
            {
                Thresholds = new Threshold[0],
                ThresholdMethod = ThresholdMethodEnum.Manual,
                EarSide = EarSide
            };
        }

        /// <summary>
        /// With createEmpty, Model becomes one threshold-less placeholder tone with TEN conduction
        /// and unspecified type. Otherwise one generated tone is added per ticked type, in the same
        /// order GetFilteredTones uses.
        /// </summary>
        private void UpdateModel(bool createEmpty)
        {
            if (createEmpty)
            {
                Model = new[]
                {
                    new Tone
                    {
                        Thresholds = new Threshold[0],
                        ConductionTypes = ConductionTypes.TEN,
                        EarSide = EarSide,
                        ThresholdMethod = ThresholdMethod,
                        MeasurementType = SubMeasurementTypesEnum.Unspecified
                    }
                };
            }
            else
            {
                // The template is updated first because every GetNewTone call below reads it.
                m_sharedDataModel.ShowEarSidesInterchanged = ShowEarSidesInterchanged;
                m_sharedDataModel.MeasurementType = SubMeasurementTypesEnum.MeasurementResults;
                var list = new List<Tone>();

                if (GetHasMeasurement(MeasurementItemType.Air))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.MeasurementResults,
                        ConductionTypes.AC, ConditionEnum.Unspecified, ACTransducer, m_availableAirFrequencies,
                        m_availableBoneFrequencies, m_availableHwFrequencies, GetHasMask(MeasurementItemType.Air)));
                }

                if (GetHasMeasurement(MeasurementItemType.InsertPhones))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.MeasurementResults,
                        ConductionTypes.IP, ConditionEnum.Unspecified, ACTransducer, m_availableAirFrequencies,
                        m_availableBoneFrequencies, m_availableHwFrequencies,
                        GetHasMask(MeasurementItemType.InsertPhones)));
                }

                if (GetHasMeasurement(MeasurementItemType.Bone))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.MeasurementResults,
                        ConductionTypes.BC, ConditionEnum.Unspecified, BCTransducer, m_availableAirFrequencies,
                        m_availableBoneFrequencies, m_availableHwFrequencies, GetHasMask(MeasurementItemType.Bone)));
                }

                // Sound-field, aided, UCL and MCL tones are always generated unmasked. UCL and MCL
                // also use the default transducer.
                if (GetHasMeasurement(MeasurementItemType.SoundField))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.MeasurementResults,
                        ConductionTypes.SF, ConditionEnum.Unspecified, BCTransducer, m_availableAirFrequencies,
                        m_availableBoneFrequencies, m_availableHwFrequencies, false));
                }

                if (GetHasMeasurement(MeasurementItemType.Aided))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.MeasurementResults,
                        ConductionTypes.SF, ConditionEnum.Aided, BCTransducer, m_availableAirFrequencies,
                        m_availableBoneFrequencies, m_availableHwFrequencies, false));
                }

                if (GetHasMeasurement(MeasurementItemType.UCL))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.LoudnessUCL,
                        ConductionTypes.TEN, ConditionEnum.Unspecified, default(TransducerType),
                        m_availableAirFrequencies, m_availableBoneFrequencies, m_availableHwFrequencies, false));
                }

                if (GetHasMeasurement(MeasurementItemType.MCL))
                {
                    list.Add(ToneGenerator.GetNewTone(m_sharedDataModel, SubMeasurementTypesEnum.LoudnessMCL,
                        ConductionTypes.TEN, ConditionEnum.Unspecified, default(TransducerType),
                        m_availableAirFrequencies, m_availableBoneFrequencies, m_availableHwFrequencies, false));
                }

                Model = list.ToArray();
            }
        }

        /// <summary>
        /// Model takes the caller's array itself, so the normalisation below changes the caller's
        /// tones. Null or empty input just clears the table.
        /// </summary>
        public void LoadModel(Tone[] tones)
        {
            if (tones == null || tones.Any() == false)
            {
                ClearTable();
                return;
            }

            m_stopUpdating = true;
            Model = tones;

            foreach (var model in Model)
            {
                // GetTone looks tones up by measurement type. A tone left as Unspecified would
                // never be found and would be replaced by a blank row.
                if (model.MeasurementType == SubMeasurementTypesEnum.Unspecified)
                {
                    model.MeasurementType = SubMeasurementTypesEnum.MeasurementResults;
                }
            }

            // Each checkbox is ticked when some loaded tone has the matching conduction, condition
            // or loudness type. The item handler still fires but Update returns because
            // m_stopUpdating is set.
            UpdateMeasurementCheckBox(MeasurementItemType.Air, tones.Any(t => t.ConductionTypes == ConductionTypes.AC));
            UpdateMeasurementCheckBox(MeasurementItemType.InsertPhones,
                tones.Any(t => ConductionTypes.IP == t.ConductionTypes));
            UpdateMeasurementCheckBox(MeasurementItemType.Bone,
                tones.Any(t => ConductionTypes.BC == t.ConductionTypes));
            UpdateMeasurementCheckBox(MeasurementItemType.SoundField,
                tones.Any(t => ConductionTypes.SF == t.ConductionTypes));
            UpdateMeasurementCheckBox(MeasurementItemType.Aided,
                tones.Any(t => t.Condition == ConditionEnum.Aided));
            UpdateMeasurementCheckBox(MeasurementItemType.UCL,
                tones.Any(t => SubMeasurementTypesEnum.LoudnessUCL == t.MeasurementType));
            UpdateMeasurementCheckBox(MeasurementItemType.MCL,
                tones.Any(t => SubMeasurementTypesEnum.LoudnessMCL == t.MeasurementType));
            // A mask box is ticked when a tone of that conduction has at least one threshold with
            // a masked intensity.
            UpdateMaskCheckBox(MeasurementItemType.Air,
                tones.Any(t => t.Thresholds.Any(th => th.IntensityMasked.HasValue) &&
                               t.ConductionTypes == ConductionTypes.AC));
            UpdateMaskCheckBox(MeasurementItemType.InsertPhones,
                tones.Any(t => t.Thresholds.Any(th => th.IntensityMasked.HasValue) &&
                               ConductionTypes.IP == t.ConductionTypes));
            UpdateMaskCheckBox(MeasurementItemType.Bone,
                tones.Any(t => t.Thresholds.Any(th => th.IntensityMasked.HasValue) &&
                               ConductionTypes.BC == t.ConductionTypes));

            // Shows the loaded tones directly instead of calling Update, which would regenerate
            // them, and only then re-enables updating.
            UpdateDataViewModel(GetFilteredTones());
            m_stopUpdating = false;
        }

        /// <summary>
        /// The placeholder Model never matches an AC lookup, so GetTone returns a blank AC tone.
        /// The grid therefore shows a single empty row.
        /// </summary>
        public void ClearTable()
        {
            UpdateModel(true);
            UpdateDataViewModel(new[] {GetTone(SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.AC,
                ConditionEnum.Unspecified)});
        }

        /// <summary>
        /// Replaces all three lists by reference and regenerates. Nothing happens if the form is
        /// disabled or a load is in progress.
        /// </summary>
        public void AvailableFrequenciesChanged(int[] availableAirFrequencies, int[] availableBoneFrequencies,
            int[] availableHwFrequencies)
        {
            m_availableAirFrequencies = availableAirFrequencies;
            m_availableBoneFrequencies = availableBoneFrequencies;
            m_availableHwFrequencies = availableHwFrequencies;
            Update();
        }
    }
}
