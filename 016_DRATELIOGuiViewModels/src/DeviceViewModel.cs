/*
 * Wraps one device model for the UI, turning its link, settings and test-data events into
 * change-notifying properties. The constructor subscribes to the three model events, and Dispose
 * removes them again. Link events set IsLinked and IsConnecting and rebuild
 * DeviceInformationViewModel, while Activate and Deactivate, called by the owning collection, set
 * IsConnected. The patient capability flags are computed from IsConnected, IsBluetoothMode, the
 * information view model and the patient interfaces the model implements, so the setters of those
 * values also raise notifications for these flags.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.Tracking;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DRATELIO.GuiViewModels
{
    public class DeviceViewModel : BaseViewModel, IInterfaceProvider, IDisposable
    {
        #region Constructor

        /// <summary>
        /// device is required and clickCommand may be null. Bluetooth mode is read before the
        /// subscriptions are made, so a Bluetooth device starts out linked.
        /// </summary>
        public DeviceViewModel(IDevice device, ICommand clickCommand = null)
        {
            Model = device ?? throw new ArgumentNullException();
            DeviceInformationViewModel = new DeviceInformationViewModel(Model.DeviceInformation);

            ClickCommand = clickCommand;

            UpdateBluetoothMode();

            Model.LinkStatusChanged += OnLinkStatusChanged;
            Model.DeviceSettingsChanged += OnSettingsChanged;
            Model.TestDataReceived += OnTestDataReceived;
        }

        #endregion

        #region Properties

        private IDevice Model { get; }

        public DeviceEnum DeviceType => Model.DeviceInformation.Id;
        public string DeviceName => Model.DeviceInformation.DisplayName;

        public IDeviceProperties DeviceProperties => Model.DeviceProperties;

        public bool IsConnecting
        {
            get => m_isConnecting;
            private set
            {
                if (value == m_isConnecting) return;
                m_isConnecting = value;
                OnPropertyChanged(nameof(IsConnecting));
            }
        }
        /// <summary>
        /// Changes also notify ConnectionStatus, DeviceName and the three patient capability flags,
        /// because those are computed from IsConnected.
        /// </summary>
        public bool IsConnected
        {
            get => m_isConnected;
            private set
            {
                if (value == m_isConnected) return;
                m_isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
                OnPropertyChanged(nameof(ConnectionStatus));
                OnPropertyChanged(nameof(DeviceName));
                OnPropertyChanged(nameof(CanUploadPatients));     // Patient's device constraints
                OnPropertyChanged(nameof(CanUpdatePatients));     //  "
                OnPropertyChanged(nameof(CanDownloadPatients));   //  "
            }
        }
        /// <summary>
        /// Three-state: null for the None device, otherwise the connected flag.
        /// </summary>
        public bool? ConnectionStatus => DeviceType != DeviceEnum.None ? (bool?)IsConnected : null;

        public bool IsLinked
        {
            get => m_isLinked;
            private set
            {
                if (value == m_isLinked) return;
                m_isLinked = value;
                OnPropertyChanged(nameof(IsLinked));
            }
        }

        /// <summary>
        /// Set from outside by the owning collection to mark the selected item.
        /// </summary>
        public bool IsCurrent
        {
            get => m_isCurrent;
            set
            {
                if (value == m_isCurrent) return;
                m_isCurrent = value;
                OnPropertyChanged(nameof(IsCurrent));
            }
        }

        public bool IsBluetoothMode
        {
            get => m_isBluetoothMode;
            private set
            {
                if (value == m_isBluetoothMode) return;
                m_isBluetoothMode = value;
                OnPropertyChanged(nameof(IsBluetoothMode));
            }
        }

        /// <summary>
        /// All three flags require a connected, non-Bluetooth device with the patient manager
        /// active; they differ only in which patient interface the model must implement.
        /// </summary>
        public bool CanUploadPatients =>
            IsConnected && !IsBluetoothMode && DeviceInformationViewModel.IsPatientManagerActive &&
            Model is IDevicePatientDestination;
        public bool CanUpdatePatients =>
            IsConnected && !IsBluetoothMode && DeviceInformationViewModel.IsPatientManagerActive &&
            Model is IDevicePatientStorage;
        public bool CanDownloadPatients =>
            IsConnected && !IsBluetoothMode && DeviceInformationViewModel.IsPatientManagerActive &&
            Model is IDevicePatientSource;


        #region DeviceInformationViewModel

        /// <summary>
        /// UpdateDeviceInfoViewModel always assigns a new instance, so the reference check passes
        /// and every refresh raises these notifications again.
        /// </summary>
        public DeviceInformationViewModel DeviceInformationViewModel
        {
          get => m_deviceInformationViewModel;
          private set
          {
              if (value == m_deviceInformationViewModel) return;
              m_deviceInformationViewModel = value;
              OnPropertyChanged(nameof(DeviceInformationViewModel));
              OnPropertyChanged(nameof(DeviceName));             // Inverse dependency
              OnPropertyChanged(nameof(LocalizedDeviceInfo));    // Combined property dependency
              OnPropertyChanged(nameof(CanUploadPatients));
              OnPropertyChanged(nameof(CanUpdatePatients));
              OnPropertyChanged(nameof(CanDownloadPatients));
          }
        }

        /// <summary>
        /// The None device shows the localized no-device text instead of its name.
        /// </summary>
        public string LocalizedDeviceInfo => DeviceType == DeviceEnum.None
            ? DeviceInformationViewModel.LocalizedNoDeviceConnected
            : DeviceName;

        #endregion


        public ICommand ClickCommand { get; }

        

        #endregion

        #region Methods

        /// <summary>
        /// Built anew from DeviceProperties on every read.
        /// </summary>
        public IDeviceConfiguration DeviceConfiguration => new DeviceConfiguration(DeviceProperties);
        public bool CanRequestMeasurements => Model.SupportsRequestingMeasurements();

        /// <summary>
        /// Four interfaces are served, each by casting the model; any other T, or a model that
        /// lacks the requested interface, yields null.
        /// </summary>
        public T GetInterface<T>() where T : class
        {
            if (typeof(T) == typeof(IDevicePatientSource))
                return Model as IDevicePatientSource as T;
            if (typeof(T) == typeof(IDevicePatientDestination))
                return Model as IDevicePatientDestination as T;
            if (typeof(T) == typeof(IAudiometerController))
                return Model as IAudiometerController as T;
            if (typeof(T) == typeof(IDevice))
                return Model as T;
            return default;
        }

        /// <summary>
        /// Records a tracking event that carries the device type as an integer before making the
        /// request; a failing request is logged as a warning and not rethrown.
        /// </summary>
        public void RequestMeasurements()
        {
            Tracker.Instance.TrackEvent("TRANSFER", "Measurement", "Measurement was transferred.",(int)DeviceType);
            try
            {
                Model.RequestMeasurements();
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Warning, GetType(), e.Message);
            }
        }

        public void Activate() => Connect();
        /// <summary>
        /// The local connection flags are cleared before the model is asked to deactivate, so the
        /// UI shows the device as disconnected even if that request fails; such a failure is only
        /// logged.
        /// </summary>
        public void Deactivate()
        {
            Disconnect();
            RequestDeactivation();
        }

        private void RequestDeactivation()
        {
            try
            {
                Model.RequestDeactivation();
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Warning, GetType(), e.Message);
            }
        }

        /// <summary>
        /// Devices that support auto transfer have their measurements reset first. Activation is
        /// requested only when the model is not already connected, and IsConnecting then stays set
        /// until a link event or Disconnect clears it. IsConnected also requires a PC connection
        /// license; for example, a model that is connected but unlicensed leaves IsConnected false.
        /// </summary>
        private void Connect()
        {
            if (DeviceType.SupportsAutoTransfer())
            {
                ResetAllMeasurements();
            }

            if (!Model.IsConnected)
            {
                IsConnecting = true;
                Model.Activate();
            }

            IsConnected = Model.IsConnected && Model.IsPcConnectionLicensed;
        }

        private void Disconnect()
        {
            IsConnecting = false;
            IsConnected = false;
        }

        public void ResetAllMeasurements()
        {
            Model.ResetAllMeasurements();
        }

        /// <summary>
        /// A null payload is logged as an error and leaves the information view model unchanged;
        /// otherwise the information is rebuilt from the model.
        /// </summary>
        private void OnTestDataReceived(ITestData testData)
        {
            if (testData == null)
            {
                MessageLogger.Log(GetType(), ErrorEnum.NotEnoughMemory);
                return;
            }

            MessageLogger.Log(LogLevel.Debug, GetType(), "New Test Data Received");
            UpdateDeviceInfoViewModel();
        }

        /// <summary>
        /// A linked value of true or false sets the link flag and ends connecting, a null value
        /// with no serial marks connecting, and a null value with a serial only refreshes. A linked
        /// device without a PC connection license triggers an error prompt on a background task
        /// that is not awaited. Bluetooth mode and device information are refreshed in every case.
        /// </summary>
        private void OnLinkStatusChanged(bool? linked, string serial)
        {
            if (linked == true)
            {
                IsLinked = true;
                IsConnecting = false;

                if (!Model.IsPcConnectionLicensed)
                {
                    string caption = string.Format(
                        LanguageReader.Instance.GetString(StringIDEnum.LID_MB_InvalidPCConnectionLicenseCaption),
                        DeviceName);
                    string message = LanguageReader.Instance.GetString(StringIDEnum.LID_MB_InvalidPCConnectionLicense);
                    Task.Run(() => DialogHandler.PromptUserAsync(message, caption, PromptButtons.OK, PromptImage.Error))
                        .FireAndForgetSafeAsync(MessageLogger.Instance);
                }
            }
            else if (linked == false)
            {
                IsLinked = false;
                IsConnecting = false;
            }
            else if (serial == null)
            {
                IsConnecting = true;
            }

            UpdateBluetoothMode();
            UpdateDeviceInfoViewModel();
        }

        private void UpdateDeviceInfoViewModel()
            => DeviceInformationViewModel = new DeviceInformationViewModel(Model.DeviceInformation);

        /// <summary>
        /// The OR means Bluetooth can set IsLinked but never clear it. Example: an unlink event on
        /// a Bluetooth device sets IsLinked false, and this step then sets it back to true.
        /// </summary>
        private void UpdateBluetoothMode()
        {
            IsBluetoothMode = Model.ConnectionType == ConnectionType.BlueTooth;
            IsLinked |= IsBluetoothMode;
        }

        /// <summary>
        /// A settings change notifies DeviceProperties and rebuilds the information view model.
        /// </summary>
        private void OnSettingsChanged()
        {
            MessageLogger.Log(LogLevel.Debug, GetType(), "Device Settings Changed");
            OnPropertyChanged(nameof(DeviceProperties));
            UpdateDeviceInfoViewModel();
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor, so the model no longer calls into
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Model.LinkStatusChanged -= OnLinkStatusChanged;
            Model.DeviceSettingsChanged -= OnSettingsChanged;
            Model.TestDataReceived -= OnTestDataReceived;
        }

        #endregion

        #region Member

        private bool m_isLinked;
        private bool m_isCurrent;
        private bool m_isConnecting;
        private bool m_isConnected;
        private DeviceInformationViewModel m_deviceInformationViewModel;
        private bool m_isBluetoothMode;
        private const string DeviceReplacementPattern = "DEVICE";

        #endregion
    }
}
