/*
 * Drives a cable-connected audiometer through a connector client and keeps DeviceProperties,
 * DeviceInformation and a TestDataProvider in step with what the unit reports. Activate creates
 * the client and provider and starts USB detection for ProductId. UpdateConnectionStatus then
 * connects by serial number and awaits product, device information, settings and current screen in
 * that order, before registering for connector events and requesting session and result models.
 * Incoming models update cached state through property setters. Test data is raised through
 * TestDataReceived, but pure-tone average changes that arrive off a test screen are held back by
 * m_settingsChanged until a later screen change lands on a test screen. Deactivate, also used by
 * Dispose, releases the client and caches the properties.
 */
using System;
using System.Threading.Tasks;

using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.Logging.Enums;
using ViewModelExtensions = DRATELIO.ViewModelsLib.Class.ExtensionMethods;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using Dratelio.Paris.InterfaceTypes;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class Device : IDevice, IDisposable
    {

        #region ** constructor

        /// <summary>
        /// DeviceProperties must be loaded from the cache first, because
        /// CreateDefaultDeviceInformation reads the name and capability flags from it.
        /// </summary>
        public Device(UsbDetector usbDetector)
        {
            m_usbDetector = usbDetector;
            DeviceProperties = DRATELIO.Hardware.DeviceManagement.Class.DeviceProperties.CreateFromCache(DeviceId);
            DeviceInformation = CreateDefaultDeviceInformation();
        }

        #endregion // constructor

        #region ** events

        public event LinkStatusChangedDelegate LinkStatusChanged;

        public event TestDataReceivedDelegate TestDataReceived;

        public event TestDataClearedDelegate TestDataCleared;

        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        #endregion // events

        #region ** private properties

        /// <summary>
        /// The device is active from Activate until the connector is released by Deactivate or by a
        /// failed or disconnecting status update.
        /// </summary>
        private bool IsActive => !(null == m_connector);

        private Dratelio.Paris.InterfaceTypes.Screen CurrentScreen { get; set; }

        /// <summary>
        /// Assigning a product also recomputes the PC-connection licence and the device name, so
        /// the product's licence state and name are always read together.
        /// </summary>
        private Dratelio.Paris.IProduct Product
        {
            get => m_product;

            set
            {
                m_product = value;
                IsPcConnectionLicensed = m_product.GetIsPcConnectionLicensed();
                UpdateDeviceProperties(m_product);
            }
        }

        private Dratelio.Paris.InterfaceTypes.DeviceInformationModel DeviceInformationModel
        {
            get => m_deviceInformationModel;
            // The setter calls TestDataProvider, which only exists after Activate. It also
            // rebuilds DeviceInformation from Product, so Product must already be assigned.
            set
            {
                m_deviceInformationModel = value;
                UpdateDeviceProperties(DeviceInformationModel);
                UpdateDeviceInformation(DeviceInformationModel);
                TestDataProvider.Update(DeviceInformationModel);
            }
        }

        private Dratelio.Paris.InterfaceTypes.PureToneAverageModel PureToneAverageModel
        {
            get => m_pureToneAverageModel;

            set
            {
                m_pureToneAverageModel = value;
                TestDataProvider.Update(PureToneAverageModel);
            }
        }

        private Dratelio.Paris.ISettings Settings
        {
            get => m_settings;

            set
            {
                // The flag is OR-ed so an earlier unreported difference stays set. It is compared
                // against the previous settings before they are overwritten, and it is cleared
                // only by TrySynchronize or a screen change onto a test screen.
                m_settingsChanged |= !m_settingsComparer.Equals(value, Settings);

                m_settings = value;
                UpdateDeviceProperties(Settings);
                TestDataProvider.Update(Settings);
                // The current pure-tone average model is pushed again after the settings; it is
                // still null if none has arrived yet.
                TestDataProvider.Update(PureToneAverageModel);
            }
        }

        #endregion // private properties

        #region ** protected properties

        protected DeviceEnum DeviceId => DeviceEnum.Paris;

        #endregion // protected properties

        #region ** public properties

        public bool IsConnected { get; private set; }

        public DeviceInformation DeviceInformation { get; private set; }

        public IDeviceProperties DeviceProperties { get; }

        /// <summary>
        /// Starts as true and is reset to true on Deactivate; only assigning a product can make it
        /// false.
        /// </summary>
        public bool IsPcConnectionLicensed { get; private set; } = true;

        private TestDataProvider TestDataProvider { get; set; }

        public ConnectionType ConnectionType => ConnectionType.Cable;

        /// <summary>
        /// Passed to the USB detector in Activate to select which connections are watched.
        /// </summary>
        public int ProductId => 4122;

        public bool HasBluetoothSupport => false;

        #endregion // public properties

        #region ** private methods

        private void UpdateDeviceProperties(Dratelio.Paris.IProduct product)
        {
            DeviceProperties.Name = product.GetDeviceName();
        }

        private void UpdateDeviceProperties(Dratelio.Paris.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            DeviceProperties.IsSoundFieldSpeakerCalibrated = deviceInformationModel.HasAnyCalibratedSoundFieldSpeaker();
            DeviceProperties.IsBinauralSupported           = deviceInformationModel.SupportsBinaural();
        }

        private void UpdateDeviceProperties(Dratelio.Paris.ISettings settings)
        {
            DeviceProperties.AudiogramSymbolSet = settings.Basic.SymbolSet.ToAudiogramSymbolSet();
            DeviceProperties.DisplayType        = settings.Tone.DisplayMode.ToDisplayTypeEnum();
            // A default channel-1 ear side value of 1 means the ear sides are shown interchanged,
            // matching the rule the converter uses for each record.
            DeviceProperties.EarSideIsInterchanged = 1 == (int)settings.Basic.Channel1DefaultEarSide.Value;
        }

        private void UpdateDeviceInformation(Dratelio.Paris.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            // Starting again from the defaults drops every value from the previous model, and
            // DisplayName is taken from the name the product setter last stored.
            DeviceInformation = CreateDefaultDeviceInformation();
            DeviceInformation.LastCalibration        = deviceInformationModel.LastCalibrationDate;
            DeviceInformation.MacAddress             = deviceInformationModel.MacAddress;
            DeviceInformation.SerialNumber           = deviceInformationModel.DeviceSerialNumber;
            // The board number is filled with the serial number as well.
            DeviceInformation.BoardNumber            = deviceInformationModel.DeviceSerialNumber;
            DeviceInformation.VersionInformation.MainboardRevision = deviceInformationModel.MainboardVersion;
            DeviceInformation.VersionInformation.JenkinsBuildNumber = deviceInformationModel.BuildNumber.ToString();
            DeviceInformation.VersionInformation.MarketingVersion   = deviceInformationModel.FirmwareVersion;
            DeviceInformation.VersionInformation.PlatformVersion    = deviceInformationModel.PlatformVersion;


            // High-frequency support comes from the product licence rather than the device
            // information model, which is why Product must be set before this model.
            DeviceInformation.IsHighFrequencySupported    = Product.GetIsHighFrequencyLicensed();
            DeviceInformation.IsSoundFieldSpeakerCalibrated = deviceInformationModel.HasAnyCalibratedSoundFieldSpeaker();
            DeviceInformation.ToneCalibrationStandard   = deviceInformationModel.ToneCalibrationStandard.ToCalibrationStandard();
            DeviceInformation.SpeechCalibrationStandard = deviceInformationModel.SpeechCalibrationStandard.ToCalibrationStandard();
            DeviceInformation.IsAudiometryBinauralSupported = deviceInformationModel.SupportsBinaural();
            DeviceInformation.IsAudiometryAidedSupported    = deviceInformationModel.SupportsAided();
        }

        #region ** raising events

        private void RaiseDeviceSettingsChanged()
        {
            DeviceSettingsChanged?.Invoke();
        }

        #endregion // raising events

        /// <summary>
        /// Capability flags come from the cached DeviceProperties; SupportsOtherSubMeasurementTypes
        /// falls back to true when the cache holds no value.
        /// </summary>
        private DeviceInformation CreateDefaultDeviceInformation()
        {
            return new DeviceInformation
            {
                Id = DeviceId,
                IsAudiometryAcSupported = true,
                IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported,
                SupportsOtherSubMeasurementTypes  = DeviceProperties.SupportsOtherSubMeasurementTypes ?? true,
                DisplayName = DeviceProperties.Name,
                VersionInformation = new VersionInformation(),
            };
        }

        #endregion

        #region ** IDisposable implementation

        public void Dispose() => Deactivate();

        #endregion // IDisposable

        #region ** connector handling

        /// <summary>
        /// Handlers are removed while the client reference still exists, because UnregisterEvents
        /// does nothing once m_connector is null.
        /// </summary>
        private void ReleaseConnector()
        {
            UnregisterEvents();
            m_connector?.Dispose();
            m_connector = null;
        }

        #endregion // connector handling

        #region ** local members

        private Dratelio.ParisConnector.Client m_connector;
        private Dratelio.Paris.IProduct m_product;
        private Dratelio.Paris.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;
        private Dratelio.Paris.InterfaceTypes.PureToneAverageModel m_pureToneAverageModel;
        private Dratelio.Paris.ISettings m_settings;
        private bool m_settingsChanged;
        private readonly UsbDetector m_usbDetector;

        private readonly SettingsComparer m_settingsComparer = new SettingsComparer();

        #region ** interface member functions ** //

        public void RequestMeasurements()
        {
        }

        /// <summary>
        /// The requests only take effect through the registered handlers, so RegisterEvents must
        /// run first. On an exception the method logs and returns false, and UpdateConnectionStatus
        /// ignores that result.
        /// </summary>
        private bool TrySynchronize()
        {
            m_settingsChanged = false;

            try
            {
                m_connector?.RequestSession();
                m_connector?.RequestPureToneAverageModel();
                m_connector?.RequestFreiburgerSrtModel();
                return true;
            }
            catch (Exception e)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    $"Failed to synchronize device {DeviceInformation.DisplayName}!",
                    e);

                return false;
            }
        }

        public void RequestDeactivation() => Deactivate();

        public void Activate()
        {
            try
            {
                // A second call while a connector exists does nothing, which keeps the existing
                // client and TestDataProvider.
                if (null == m_connector)
                {
                    m_connector = new Dratelio.ParisConnector.Client();
                    TestDataProvider = new TestDataProvider();

                    // start the usb detector to get updates of the usb connection state
                    m_usbDetector?.Detect(ProductId);
                }
            }
            catch (Exception e)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    $"Failed to activate device {DeviceInformation.DisplayName}!",
                    e);
            }
        }

        private void RegisterEvents()
        {
            if (null == m_connector)
                return;

            m_connector.ProductChanged                  += OnProductChanged;
            m_connector.DeviceInformationModelChanged   += OnDeviceInformationModelChanged;
            m_connector.SettingsChanged                 += OnSettingsChanged;
            m_connector.SessionChanged                  += OnSessionChanged;
            m_connector.SessionCleared                  += OnSessionCleared;

            m_connector.ScreenModelChanged += OnScreenModelChanged;

            m_connector.PureToneAverageModelChanged += OnPureToneAverageModelChanged;
            m_connector.FreiburgerSrtModelChanged   += OnFreiburgerSrtModelChanged;
        }

        private void UnregisterEvents()
        {
            if (null == m_connector)
                return;

            m_connector.ProductChanged -= OnProductChanged;
            m_connector.DeviceInformationModelChanged -= OnDeviceInformationModelChanged;
            m_connector.SettingsChanged -= OnSettingsChanged;
            m_connector.SessionChanged -= OnSessionChanged;
            m_connector.SessionCleared -= OnSessionCleared;

            m_connector.ScreenModelChanged -= OnScreenModelChanged;

            m_connector.PureToneAverageModelChanged -= OnPureToneAverageModelChanged;
            m_connector.FreiburgerSrtModelChanged -= OnFreiburgerSrtModelChanged;
        }

        private void OnScreenModelChanged(Dratelio.Paris.InterfaceTypes.ScreenModel screenModel)
        {
            // The screen model's raw value is cast straight to the Screen enum.
            CurrentScreen = (Dratelio.Paris.InterfaceTypes.Screen)screenModel.CurrentScreen;

            // Reports a change that was held back while off a test screen once the device shows a
            // test screen. The flag is cleared first, so the change is reported only once.
            if (IsOnTestScreen() && m_settingsChanged)
            {
                m_settingsChanged = false;
                RaiseDeviceSettingsChanged();
                RaiseTestDataReceived();
            }
        }

        private bool IsOnTestScreen()
        {
            try
            {
                // If the screen cannot be classified, the error is logged and the screen counts as
                // a test screen, so results are still sent.
                return CurrentScreen.IsTestScreen();
            }
            catch (Exception e)
            {
                MessageLogger.Instance.LogError(GetType(), e.Message, e);
                return true;
            }
        }

        private void OnDeviceInformationModelChanged(Dratelio.Paris.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            DeviceInformationModel = deviceInformationModel;
        }

        private void OnProductChanged(Dratelio.Paris.IProduct product)
        {
            Product = product;
        }

        private void OnSessionChanged(Dratelio.Paris.InterfaceTypes.Session session)
        {
            // A session update raises test data whatever screen is showing.
            TestDataProvider.Update(session);
            RaiseTestDataReceived();
        }

        private void OnSessionCleared(EventArgs obj) => RaiseTestDataCleared();

        #region ** raising events

        private void RaiseTestDataReceived()
        {
            // One TestDataReceived call is made per item the provider returns, and the test type
            // is derived from the screen last reported.
            foreach (var data in TestDataProvider.GetTestData(DeviceInformation, CurrentScreen.GetAudiometryTestType()))
            {
                TestDataReceived?.Invoke(data);
            }
        }

        private void RaiseTestDataCleared()
        {
            TestDataCleared?.Invoke();
        }

        #endregion // raising events

        #region ** measurement event handling

        private void OnPureToneAverageModelChanged(Dratelio.Paris.InterfaceTypes.PureToneAverageModel pureToneAverageModel)
        {
            PureToneAverageModel = pureToneAverageModel;

            // Off a test screen, the pure-tone average is stored but only marked for sending when
            // the next screen change lands on a test screen.
            if (IsOnTestScreen())
            {
                RaiseTestDataReceived();
            }
            else
            {
                m_settingsChanged = true;
            }
        }

        private void OnFreiburgerSrtModelChanged(Dratelio.Paris.InterfaceTypes.FreiburgerSrtModel freiburgerSrtModel)
        {
            // A speech-test update that arrives off a test screen is stored without setting the
            // flag, so it goes out only with a later TestDataReceived.
            TestDataProvider.Update(freiburgerSrtModel);

            if (IsOnTestScreen())
            {
                RaiseTestDataReceived();
            }
        }

        #endregion

        #region ** settings and model events **

        private void OnSettingsChanged(Dratelio.Paris.ISettings settings)
        {
            Settings = settings;
        }

        #endregion // settings and model events

        #endregion // interface member functions

        #region ** communication **

        /// <summary>
        /// The awaits run in sequence because the DeviceInformationModel setter reads Product. Each
        /// request completes only when the client raises the matching event. Any exception,
        /// including one from a setter, prompts the user, logs the error and yields false.
        /// </summary>
        async Task<bool> GetInfosAndSettings()
        {
            try
            {
                Product = await RequestProductAsync();
                DeviceInformationModel = await RequestDeviceInformationModelAsync();
                Settings = await RequestSettingsAsync();
                CurrentScreen = await RequestScreenModelAsync();

                return true;
            }
            catch (Exception e)
            {
                await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.ConnectDevice, e, e.Message);

                return false;
            }
        }

        /// <summary>
        /// Releases the connector, which also unregisters events, then clears the connection state
        /// and writes DeviceProperties to the cache.
        /// </summary>
        public void Deactivate()
        {
            ReleaseConnector();

            IsConnected = false;
            IsPcConnectionLicensed = true;
            ((DRATELIO.Hardware.DeviceManagement.Class.DeviceProperties)DeviceProperties)?.Cache();
        }

        public void ResetAllMeasurements()
        {
            // Nothing needs to be reset with the device directly. All reset actions are performed within DratelioDeviceManagement.
        }

        /// <summary>
        /// While inactive, the status is only forwarded. While active, a status with connecting
        /// false takes the failure path. For example, (false, "X") disposes the client, sets
        /// m_connector to null and raises LinkStatusChanged(false, "X"), so a later Activate is
        /// needed before reconnecting.
        /// </summary>
        public async void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            if (!IsActive)
            {
                LinkStatusChanged?.Invoke(connecting, serialNumber);
                return;
            }

            // The connect attempt runs only when the status reports a connection.
            bool success = connecting && TryConnect(serialNumber);
            if (success)
                success = await GetInfosAndSettings(); 

            if (success)
            {
                IsConnected = true;
                LinkStatusChanged?.Invoke(IsConnected, serialNumber);
                // General event handlers are attached only after the initial requests have
                // finished, so the replies to those requests reach only their one-shot handlers.
                RegisterEvents();
                TrySynchronize();
            }
            else
            {
                m_connector?.Dispose();
                m_connector = null;
                IsConnected = false;
                LinkStatusChanged?.Invoke(IsConnected, serialNumber);
            }
        }

        private bool TryConnect(string serialNumber)
        {
            try
            {
                // A missing connector counts as a failed connection.
                return m_connector?.Connect(serialNumber) ?? false;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, this, $"Failed to connect to device {DeviceInformation.DisplayName}!", e);
            }

            return false;
        }

        public Task<bool> CheckForResponse()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attaches a one-shot handler before sending the request, so a reply raised during
        /// RequestScreenModel is not missed. An exception from subscribing or requesting faults the
        /// returned task instead of being thrown.
        /// </summary>
        public Task<Dratelio.Paris.InterfaceTypes.Screen> RequestScreenModelAsync()
        {
            TaskCompletionSource<Dratelio.Paris.InterfaceTypes.Screen> tcs = new TaskCompletionSource<Dratelio.Paris.InterfaceTypes.Screen>();
            try
            {
                Action<Dratelio.Paris.InterfaceTypes.ScreenModel> handler = null;
                handler = screenModel =>
                          {
                              // The handler removes itself before completing the task, so a later
                              // screen event cannot call SetResult a second time, which would
                              // throw.
                              m_connector.ScreenModelChanged -= handler;
                              tcs.SetResult((Dratelio.Paris.InterfaceTypes.Screen)screenModel.CurrentScreen);
                          };
                m_connector.ScreenModelChanged += handler;
                m_connector.RequestScreenModel();
            }
            catch (Exception e)
            {
                tcs.SetException(e);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Uses the same one-shot handler pattern as RequestScreenModelAsync, completing with the
        /// first product the client reports after the request.
        /// </summary>
        public Task<Dratelio.Paris.IProduct> RequestProductAsync()
        {
            TaskCompletionSource<Dratelio.Paris.IProduct> tcs = new TaskCompletionSource<Dratelio.Paris.IProduct>();
            try
            {
                Action<Dratelio.Paris.IProduct> handler = null;
                handler = product =>
                          {
                              m_connector.ProductChanged -= handler;
                              tcs.SetResult(product);
                          };
                m_connector.ProductChanged += handler;
                m_connector.RequestProduct();
            }
            catch (Exception e)
            {
                tcs.SetException(e);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Uses the same one-shot pattern, completing with the first device information model
        /// received after the request.
        /// </summary>
        public Task<Dratelio.Paris.InterfaceTypes.DeviceInformationModel> RequestDeviceInformationModelAsync()
        {
            TaskCompletionSource<Dratelio.Paris.InterfaceTypes.DeviceInformationModel> tcs = new TaskCompletionSource<Dratelio.Paris.InterfaceTypes.DeviceInformationModel>();
            try
            {
                Action<Dratelio.Paris.InterfaceTypes.DeviceInformationModel> handler = null;
                handler = deviceInformationModel =>
                          {
                              m_connector.DeviceInformationModelChanged -= handler;
                              tcs.SetResult(deviceInformationModel);
                          };
                m_connector.DeviceInformationModelChanged += handler;
                m_connector.RequestDeviceInformationModel();
            }
            catch (Exception e)
            {
                tcs.SetException(e);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Uses the same one-shot pattern, completing with the first settings object received after
        /// the request.
        /// </summary>
        public Task<Dratelio.Paris.ISettings> RequestSettingsAsync()
        {
            TaskCompletionSource<Dratelio.Paris.ISettings> tcs = new TaskCompletionSource<Dratelio.Paris.ISettings>();
            try
            {
                Action<Dratelio.Paris.ISettings> handler = null;
                handler = settings =>
                          {
                              m_connector.SettingsChanged -= handler;
                              tcs.SetResult(settings);
                          };
                m_connector.SettingsChanged += handler;
                m_connector.RequestSettings();
            }
            catch (Exception e)
            {
                tcs.SetException(e);
            }

            return tcs.Task;
        }

        #endregion // communication

        #endregion // local members
    }
}
