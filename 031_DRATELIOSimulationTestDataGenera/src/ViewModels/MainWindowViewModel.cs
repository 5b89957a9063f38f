/*
 * Drives a test-data generator window that has a settings tab plus one provider per measurement
 * kind, and shows only the tabs whose measurement family the selected device supports. A change of
 * device in SettingsViewModel resets every visible provider, refreshes the tab list and moves that
 * device to the front of the shared device collection. Test data is built by giving each provider
 * a fresh typed builder stamped with the current device information. The result is sent to
 * subscribers through TransferTestDataEvent, or serialised into a .dat file that Import reads back
 * through LoadTestData.
 */
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <summary>
    /// Holds the provider instances for the window's lifetime; only their contents change, through
    /// Reset and Load.
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        #region Events

        /// <summary>
        /// Each invocation carries one test data object made by TestDataFactory.GetCopy from a
        /// builder's result. TransferAll raises it once per enabled provider, and TransferCurrent
        /// raises it once.
        /// </summary>
        public event Action<ITestData> TransferTestDataEvent;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Order matters here. SettingsViewModel must exist before the providers, because they take
        /// its CurrentDeviceTypeViewModel and CreateNewBuilder reads its DeviceInformation. Reset
        /// must come last, because it enumerates the providers and pushes the interchange flag into
        /// them.
        /// </summary>
        public MainWindowViewModel(ObservableCollection<DeviceTypeViewModel> supportedDeviceTypeViewModels, DeviceTypeViewModel currentDeviceTypeViewModel = null)
        {
            SupportedDeviceTypeViewModels = supportedDeviceTypeViewModels;
            // Settings receives the devices sorted by Device. When no current device is passed,
            // the first entry of the unsorted collection is used, or null if the collection is
            // empty.
            SettingsViewModel = new SettingsViewModel(SupportedDeviceTypeViewModels.OrderBy(d => d.Device), currentDeviceTypeViewModel ?? SupportedDeviceTypeViewModels.FirstOrDefault());
            SettingsViewModel.PropertyChanged += SettingsFormViewModelPropertyChanged;
            SelectedTabItem = SettingsViewModel;
            // Runs before any provider is assigned, so the setter passes null providers to
            // UpdateShowEarSidesInterchanged, whose null check skips them.
            IsEarSidesInterchanged = false;
            TympReflexViewModelProvider = new TympReflexViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            EtfIntactViewModelProvider = new EtfIntactViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            EtfPerforatedViewModelProvider = new EtfPerforatedViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            ReflexDecayViewModelProvider = new ReflexDecayViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            AudiometryViewModelProvider = new AudiometryViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            // Speech, Freiburger and QuickSin each get their own audiometry builder, created while
            // the settings already hold the starting device.
            SpeechViewModelProvider = new SpeechViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel, CreateNewBuilder<IAudiometryMeasurements>());
            FreiburgerModelProvider = new FreiburgerModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel, CreateNewBuilder<IAudiometryMeasurements>());
            QuickSinViewModelProvider = new QuickSinViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel, CreateNewBuilder<IAudiometryMeasurements>());
            OtoacousticEmissionViewModelProvider = new OtoacousticEmissionViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            SisiViewModelProvider = new SisiViewModelProvider(SettingsViewModel.CurrentDeviceTypeViewModel);
            ToneDecayViewModelProvider = new ToneDecayViewModelProvider();
            AblbViewModelProvider = new AblbViewModelProvider();
            MlbViewModelProvider = new MlbViewModelProvider();
            LangenbeckViewModelProvider = new LangenbeckViewModelProvider();

            Reset();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The caller's collection itself, not a copy. MoveCurrentDeviceToTop reorders it in place
        /// on every device change.
        /// </summary>
        protected ObservableCollection<DeviceTypeViewModel> SupportedDeviceTypeViewModels { get; }

        /// <summary>
        /// Builds a new command object on each read. CanTransfer decides whether a given
        /// CommandEnum can execute, and OnCommandRecieved dispatches it.
        /// </summary>
        public ICommand ButtonCommand => new ParameterCommand<CommandEnum>(CanTransfer, OnCommandRecieved);

        /// <summary>
        /// Only these three devices allow swapped ear sides. Reset turns this into false for them
        /// and null for every other device.
        /// </summary>
        public bool SupportsEarSidesInterchanged => DeviceEnum.MA_1 == CurrentDeviceType || DeviceEnum.MA_1F == CurrentDeviceType
                                                 || DeviceEnum.MA_25 == CurrentDeviceType;

        protected DeviceEnum CurrentDeviceType => SettingsViewModel.CurrentDeviceTypeViewModel.Device;

        /// <summary>
        /// An iterator, so it is re-evaluated on every enumeration and always follows the device
        /// currently selected in settings. Settings comes first, then the audiometry group (Speech
        /// only on MA_25), then impedance, then OAE. AllProviders and EnabledProviders derive from
        /// it, so providers hidden for the device are left out of reset, load, export and transfer.
        /// </summary>
        public IEnumerable<ITabItem> TabItems
        {
            get
            {
                yield return SettingsViewModel;
                if (SettingsViewModel.SupportsData<IAudiometryMeasurements>())
                {
                    yield return AudiometryViewModelProvider;
                    if (DeviceEnum.MA_25 == CurrentDeviceType)
                    {
                        yield return SpeechViewModelProvider;
                    }
                    yield return FreiburgerModelProvider;
                    yield return QuickSinViewModelProvider;
                    yield return SisiViewModelProvider;
                    yield return ToneDecayViewModelProvider;
                    yield return AblbViewModelProvider;
                    yield return MlbViewModelProvider;
                    yield return LangenbeckViewModelProvider;
                }
                if (SettingsViewModel.SupportsData<IImpedanceMeasurements>())
                {
                    yield return TympReflexViewModelProvider;
                    yield return ReflexDecayViewModelProvider;
                    yield return EtfIntactViewModelProvider;
                    yield return EtfPerforatedViewModelProvider;
                }
                if (SettingsViewModel.SupportsData<IOaeMeasurements>())
                {
                    yield return OtoacousticEmissionViewModelProvider;
                }
            }
        }

        private TestViewModelProvider _selectedViewModelProvider;
        /// <summary>
        /// Has no change notification of its own; the SelectedTabItem setter raises it.
        /// </summary>
        public TestViewModelProvider SelectedViewModelProvider { get => _selectedViewModelProvider; set => _selectedViewModelProvider = value; }

        private ITabItem _selectedTabItem;
        public ITabItem SelectedTabItem
        {
            get => _selectedTabItem;
            set
            {
                _selectedTabItem = value;
                // Selecting a tab that is not a TestViewModelProvider, such as settings, leaves
                // this null. That makes CanTransfer reject TransferCurrent.
                SelectedViewModelProvider = _selectedTabItem as TestViewModelProvider ?? null;
                OnPropertyChanged("SelectedViewModelProvider");
                OnPropertyChanged("SelectedTabItem");
            }
        }
        public TympReflexViewModelProvider TympReflexViewModelProvider { get; }
        public EtfIntactViewModelProvider EtfIntactViewModelProvider { get; }
        public EtfPerforatedViewModelProvider EtfPerforatedViewModelProvider { get; }
        public ReflexDecayViewModelProvider ReflexDecayViewModelProvider { get; }
        public AudiometryViewModelProvider AudiometryViewModelProvider { get; }
        public OtoacousticEmissionViewModelProvider OtoacousticEmissionViewModelProvider { get; }
        public SpeechViewModelProvider SpeechViewModelProvider { get; }
        public FreiburgerModelProvider FreiburgerModelProvider { get; }
        public QuickSinViewModelProvider QuickSinViewModelProvider { get; }
        public SisiViewModelProvider SisiViewModelProvider { get; }
        public ToneDecayViewModelProvider ToneDecayViewModelProvider { get; }
        public MlbViewModelProvider MlbViewModelProvider { get; }
        public AblbViewModelProvider AblbViewModelProvider { get; }
        public LangenbeckViewModelProvider LangenbeckViewModelProvider { get; }

        public SettingsViewModel SettingsViewModel { get; }

        /// <summary>
        /// Null stands for a device that cannot swap ear sides, as set by Reset; false and true are
        /// the two choices of a supporting device.
        /// </summary>
        private bool? m_isEarSidesInterchanged = false;

        public bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            // Forwards the value to ten providers. Speech, Freiburger, QuickSin and OAE providers
            // are not updated here.
            set
            {
                m_isEarSidesInterchanged = value;
                OnPropertyChanged(nameof(IsEarSidesInterchanged));
                UpdateShowEarSidesInterchanged(AudiometryViewModelProvider, value);
                UpdateShowEarSidesInterchanged(TympReflexViewModelProvider, value);
                UpdateShowEarSidesInterchanged(ReflexDecayViewModelProvider, value);
                UpdateShowEarSidesInterchanged(EtfIntactViewModelProvider, value);
                UpdateShowEarSidesInterchanged(EtfPerforatedViewModelProvider, value);
                UpdateShowEarSidesInterchanged(SisiViewModelProvider, value);
                UpdateShowEarSidesInterchanged(ToneDecayViewModelProvider, value);
                UpdateShowEarSidesInterchanged(AblbViewModelProvider, value);
                UpdateShowEarSidesInterchanged(MlbViewModelProvider, value);
                UpdateShowEarSidesInterchanged(LangenbeckViewModelProvider, value);
            }
        }

        /// <summary>
        /// Re-enumerates TabItems on every access, so the result changes with the selected device.
        /// </summary>
        public IEnumerable<TestViewModelProvider> AllProviders => TabItems.OfType<TestViewModelProvider>();

        /// <summary>
        /// Keeps only the visible providers that report at least one enabled form.
        /// </summary>
        public IEnumerable<TestViewModelProvider> EnabledProviders => AllProviders.Where(p => p.IsSomeFormEnabled);

        #endregion Properties

        #region Methods

        /// <summary>
        /// Commands other than the two transfers are always executable. TransferAll needs at least
        /// one enabled provider. TransferCurrent needs a selected provider with an enabled form; on
        /// the settings tab the selection is null, so the result is false.
        /// </summary>
        public bool CanTransfer(CommandEnum command) => (CommandEnum.TransferAll != command && CommandEnum.TransferCurrent != command) || (CommandEnum.TransferAll == command ? EnabledProviders.Any() : (SelectedViewModelProvider != null && SelectedViewModelProvider.IsSomeFormEnabled));

        /// <summary>
        /// Enum values without a case are ignored.
        /// </summary>
        private void OnCommandRecieved(CommandEnum command)
        {
            switch (command)
            {
                case CommandEnum.Reset:
                    Reset();
                    break;
                case CommandEnum.LoadConfig:
                    Import();
                    break;
                case CommandEnum.SaveConfig:
                    Export();
                    break;
                case CommandEnum.TransferAll:
                    TransferAll();
                    break;
                case CommandEnum.TransferCurrent:
                    TransferCurrent();
                    break;
            }
        }
        /// <summary>
        /// Besides setting the flag, raises change notifications for the four side view models so
        /// bindings re-read them, since which model appears on which side may depend on the flag. A
        /// null provider is skipped.
        /// </summary>
        public void UpdateShowEarSidesInterchanged(TestViewModelProvider provider, bool? value)
        {
            if (provider != null)
            {
                provider.IsEarSidesInterchanged = value;
                provider.RaiseOnPropertyChanged(nameof(provider.LhsViewModel));
                provider.RaiseOnPropertyChanged(nameof(provider.RhsViewModel));
                provider.RaiseOnPropertyChanged(nameof(provider.SecondaryLhsViewModel));
                provider.RaiseOnPropertyChanged(nameof(provider.SecondaryRhsViewModel));
            }
        }

        /// <summary>
        /// Chooses the builder's measurement type from the concrete provider type. The nine
        /// audiometry-family providers use audiometry, OAE uses OAE, and everything else, including
        /// the impedance providers, falls to the default impedance builder. A copy of the built
        /// data is returned.
        /// </summary>
        internal ITestData GetTestDataFromCurrentPage()
        {
            switch (SelectedViewModelProvider)
            {
                case AudiometryViewModelProvider _:
                case SpeechViewModelProvider _:
                case FreiburgerModelProvider _:
                case QuickSinViewModelProvider _:
                case SisiViewModelProvider _:
                case ToneDecayViewModelProvider _:
                case AblbViewModelProvider _:
                case MlbViewModelProvider _:
                case LangenbeckViewModelProvider _:
                    {
                        var builder = CreateNewBuilder<IAudiometryMeasurements>();
                        SelectedViewModelProvider.AddToTestData(builder);
                        return TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance);
                    }
                case OtoacousticEmissionViewModelProvider _:
                    {
                        var builder = CreateNewBuilder<IOaeMeasurements>();
                        SelectedViewModelProvider.AddToTestData(builder);
                        return TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance);
                    }
                default:
                    {
                        var builder = CreateNewBuilder<IImpedanceMeasurements>();
                        SelectedViewModelProvider.AddToTestData(builder);
                        return TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance);
                    }
            }
        }

        /// <summary>
        /// Reacts only when the current device changes. It raises TabItems and
        /// SupportsEarSidesInterchanged so the view re-enumerates tabs, then resets the providers
        /// against the new device, then reorders the device list.
        /// </summary>
        private void SettingsFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (nameof(SettingsViewModel.CurrentDeviceTypeViewModel) != e.PropertyName || SettingsViewModel == null) return;
            OnPropertyChanged("TabItems");
            OnPropertyChanged("SupportsEarSidesInterchanged");
            Reset();
            MoveCurrentDeviceToTop();
        }

        /// <summary>
        /// The current device must be in the collection. Otherwise IndexOf returns -1 and
        /// ObservableCollection.Move throws.
        /// </summary>
        private void MoveCurrentDeviceToTop() => SupportedDeviceTypeViewModels.Move(SupportedDeviceTypeViewModels.IndexOf(SettingsViewModel.CurrentDeviceTypeViewModel), 0);

        /// <summary>
        /// Resets only the providers visible for the current device, then sets the interchange
        /// flag, which pushes the value into the providers again.
        /// </summary>
        private void Reset()
        {
            foreach (TestViewModelProvider vm in AllProviders)
            {
                vm.Reset(SettingsViewModel.CurrentDeviceTypeViewModel);
            }
            IsEarSidesInterchanged = SupportsEarSidesInterchanged ? false : (bool?)null;
        }

        /// <summary>
        /// Decodes a byte stream written by GetAllTestDataBytes. Both sides use the same chunk
        /// argument of 12. Empty input yields no records, keeps the device, sets the interchange
        /// flag to null and hands an empty list to the providers.
        /// </summary>
        internal void LoadTestData(byte[] data)
        {
            SerialBuffer<byte> responseBuffer = new SerialBuffer<byte>(data);
            List<ITestData> testDatas = new List<ITestData>();
            while (responseBuffer.HasChunksLeft)
            {
                testDatas.Add(TestDataFactory.GetFromBytes(responseBuffer.GetChunkUpTo(12), MessageLogger.Instance));
            }
            // Selecting the first record's device can fire SettingsFormViewModelPropertyChanged,
            // which resets providers and switches tabs. Because that happens before the loop
            // below, AllProviders then reflects the loaded device.
            if (testDatas.Any()) SettingsViewModel.SelectDevice(testDatas.First().DeviceType);
            // Taken from the first record only; null when there is no record or it carries no
            // measurements.
            IsEarSidesInterchanged = testDatas.FirstOrDefault()?.Get<IMeasurements>()?.ShowsEarSidesInterchanged;
            OnPropertyChanged(nameof(IsEarSidesInterchanged));
            // Every visible provider receives the full list of decoded records.
            foreach (TestViewModelProvider vm in AllProviders)
            {
                vm.Load(testDatas);
            }
        }

        /// <summary>
        /// Each call starts separate test data stamped with DateTime.Now and the current device
        /// information, and names items via GetName. For example, two providers exported together
        /// produce two records with their own timestamps.
        /// </summary>
        public TestDataBuilder<T> CreateNewBuilder<T>() where T : IMeasurements
        {
            TestDataBuilder<T> builder = new TestDataBuilder<T>(t => t.GetName(), MessageLogger.Instance);
            builder.CreateNewTestData(DateTime.Now);
            builder.AddDeviceInformation(SettingsViewModel.DeviceInformation);
            return builder;
        }

        /// <summary>
        /// A cancelled dialog returns without writing. Otherwise the chosen file is overwritten
        /// with all enabled providers' data.
        /// </summary>
        private void Export()
        { 
            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = @"TestData",
                DefaultExt = @".dat",
                Filter = @"Data files (.dat)|*.dat"
            };
            // ShowDialog returns bool?, so comparing with true treats both false and null as
            // cancel.
            if (true != sfd.ShowDialog()) return;
            var testDataFile = sfd.FileName;

            File.WriteAllBytes(testDataFile, GetAllTestDataBytes());
        }

        /// <summary>
        /// Builds one record per active provider, in a fixed order: impedance, then audiometry,
        /// then OAE. This differs from tab order. For example, if only TympReflex and Audiometry
        /// are enabled, the output holds two records, TympReflex first. EnabledProviders is
        /// re-enumerated for each IsActive check.
        /// </summary>
        internal byte[] GetAllTestDataBytes()
        {
            List<ITestData> testDatas = new List<ITestData>();
            if (TympReflexViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IImpedanceMeasurements> impedanceBuilder = CreateNewBuilder<IImpedanceMeasurements>();
                TympReflexViewModelProvider.AddToTestData(impedanceBuilder);
                testDatas.Add(impedanceBuilder.GetTestData());
            }
            if (ReflexDecayViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IImpedanceMeasurements> impedanceBuilder = CreateNewBuilder<IImpedanceMeasurements>();
                ReflexDecayViewModelProvider.AddToTestData(impedanceBuilder);
                testDatas.Add(impedanceBuilder.GetTestData());
            }
            if (EtfIntactViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IImpedanceMeasurements> impedanceBuilder = CreateNewBuilder<IImpedanceMeasurements>();
                EtfIntactViewModelProvider.AddToTestData(impedanceBuilder);
                testDatas.Add(impedanceBuilder.GetTestData());
            }
            if (EtfPerforatedViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IImpedanceMeasurements> impedanceBuilder = CreateNewBuilder<IImpedanceMeasurements>();
                EtfPerforatedViewModelProvider.AddToTestData(impedanceBuilder);
                testDatas.Add(impedanceBuilder.GetTestData());
            }

            if (AudiometryViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                AudiometryViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (SpeechViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                SpeechViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (FreiburgerModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                FreiburgerModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (QuickSinViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                QuickSinViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (SisiViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                SisiViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (ToneDecayViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                ToneDecayViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (AblbViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                AblbViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (MlbViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                MlbViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (LangenbeckViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IAudiometryMeasurements> audiometryBuilder = CreateNewBuilder<IAudiometryMeasurements>();
                LangenbeckViewModelProvider.AddToTestData(audiometryBuilder);
                testDatas.Add(audiometryBuilder.GetTestData());
            }
            if (OtoacousticEmissionViewModelProvider.IsActive(EnabledProviders))
            {
                TestDataBuilder<IOaeMeasurements> oaeBuilder = CreateNewBuilder<IOaeMeasurements>();
                OtoacousticEmissionViewModelProvider.AddToTestData(oaeBuilder);
                testDatas.Add(oaeBuilder.GetTestData());
            }

            // The argument 12 must match the GetChunkUpTo(12) in LoadTestData, or reading the file
            // back splits it differently.
            return testDatas.ToBytes(12);
        }

        /// <summary>
        /// Reads a .dat file and loads it. A cancelled dialog leaves everything unchanged.
        /// </summary>
        private void Import()
        {
            OpenFileDialog ofd = new OpenFileDialog
            {
                DefaultExt = @".dat",
                Filter = @"Data files (*.dat)|*.dat"
            };
            if (true != ofd.ShowDialog()) return;
            // Resets before loading, so providers that receive nothing from the file start from
            // their defaults. The reset uses the device selected before the file's device is
            // applied.
            Reset();
            var testDataFile = ofd.FileName;

            byte[] data = File.ReadAllBytes(testDataFile);

            LoadTestData(data);
        }

        private void TransferCurrent()
        {
            // Relies on CanTransfer having ensured a selected provider. With no subscriber, the
            // data is built and discarded.
            TransferTestDataEvent?.Invoke(GetTestDataFromCurrentPage());
        }

        /// <summary>
        /// Raises the event once per enabled provider, in tab order, each with a fresh builder and
        /// a copied result. The builder type is chosen the same way as in
        /// GetTestDataFromCurrentPage.
        /// </summary>
        private void TransferAll()
        {
            foreach (TestViewModelProvider provider in EnabledProviders)
            {
                switch (provider)
                {
                    case AudiometryViewModelProvider _:
                    case SpeechViewModelProvider _:
                    case FreiburgerModelProvider _:
                    case QuickSinViewModelProvider _:
                    case SisiViewModelProvider _:
                    case ToneDecayViewModelProvider _:
                    case AblbViewModelProvider _:
                    case MlbViewModelProvider _:
                    case LangenbeckViewModelProvider _:
                        {
                            TestDataBuilder<IAudiometryMeasurements> builder = CreateNewBuilder<IAudiometryMeasurements>();
                            provider.AddToTestData(builder);
                            TransferTestDataEvent?.Invoke(TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance));
                            break;
                        }
                    case OtoacousticEmissionViewModelProvider _:
                        {
                            TestDataBuilder<IOaeMeasurements> builder = CreateNewBuilder<IOaeMeasurements>();
                            provider.AddToTestData(builder);
                            TransferTestDataEvent?.Invoke(TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance));
                            break;
                        }
                    default:
                        {
                            TestDataBuilder<IImpedanceMeasurements> builder = CreateNewBuilder<IImpedanceMeasurements>();
                            provider.AddToTestData(builder);
                            TransferTestDataEvent?.Invoke(TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance));
                            break;
                        }
                }
            }
        }

        #endregion Methods

    }
}
