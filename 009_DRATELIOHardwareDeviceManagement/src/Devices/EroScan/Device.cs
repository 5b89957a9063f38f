/*
 * Drives one handheld ear-echo screening instrument over either USB or Bluetooth, and converts
 * what it downloads into the application's test data. The constructor picks the link type from
 * whether the instrument is paired over Bluetooth. Activate then builds a port provider and a
 * connection object, and PerformConnection connects, downloads device information and reads the
 * instrument's save mode. In LastEars mode the single result is converted, raised through
 * TestDataReceived, and the link is closed. In AllTests mode IsPatientManagerActive is set, which
 * GetDevicePatientsAsync and PutDevicePatientsAsync require before they will work. The shared
 * state is m_connection, ConnectionType, IsConnected and DeviceInformation, and ExtensionMethods
 * maps the instrument's results, statuses and protocol names onto the application's types.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Bluetooth;
using DRATELIO.Communication.Class;
using DRATELIO.Communication.Interfaces;
using DRATELIO.Communication.Usb;
using DRATELIO.Devices.ER36.Data;
using DRATELIO.Devices.ER36.Enums;
using DRATELIO.Devices.ER36.Interfaces;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ConnectionType = DRATELIO.ViewModelsLib.Enums.ConnectionType;
using EarSide = DRATELIO.Common.TestData.Enums.EarSide;
using IConnection = DRATELIO.Devices.ER36.Interfaces.IConnection;
using IDevicePatient = DRATELIO.ViewModelsLib.Interface.IDevicePatient;
using InstrumentGraphType = DRATELIO.Devices.ER36.Enums.InstrumentGraphType;
using ITestData = DRATELIO.Common.TestData.Interface.ITestData;
using Patient = DRATELIO.Devices.ER36.Data.Patient;

namespace DRATELIO.Hardware.DeviceManagement.Devices.EroScan
{
    #region class(es)

    /// <summary>
    /// Holds at most one connection at a time, and every public path goes through the
    /// ConnectionType chosen at construction or by a later switch.
    /// </summary>
    internal class Device : IDevice, IDisposable, IDevicePatientSource, IDevicePatientDestination
    {
        #region member fields

        /// <summary>
        /// Non-null means the device is active, as IsActive checks. It is assigned only in
        /// InitializeConnection and cleared only in ReleaseConnection, which also unhooks the error
        /// handler.
        /// </summary>
        private IConnection m_connection;
        /// <summary>
        /// May be null, since every use goes through ?.; after a USB connection object is created
        /// it is asked to look for ProductId.
        /// </summary>
        private readonly UsbDetector m_usbDetector;
        /// <summary>
        /// Holds the last connecting flag passed to UpdateConnectionStatus while active.
        /// PerformConnection reads it after a failed patient read to decide between only reporting
        /// the link and closing with a prompt.
        /// </summary>
        private bool m_linked;

        /// <summary>
        /// Owned by this device and disposed by ReleasePortProvider, both before a replacement is
        /// made and in Dispose.
        /// </summary>
        private IPortProvider m_portProvider;
        /// <summary>
        /// Its Name is the port handed to ConnectAsync. It stays null, or keeps its previous value,
        /// when the lookup returns nothing.
        /// </summary>
        private ComPortInfo m_comPortInfo;
        /// <summary>
        /// Sent with most LinkStatusChanged events. Over Bluetooth it is the port's device address;
        /// over USB it is the string passed to UpdateConnectionStatus.
        /// </summary>
        private string m_hwSerialNumber;

        #endregion

        #region internal constants

        /// <summary>
        /// Paired with ProductId to build the UsbPortProvider.
        /// </summary>
        internal const int VendorId = 0x403;

        #endregion

        #region construction

        internal Device(UsbDetector usbDetector)
        {
            m_usbDetector = usbDetector;

            // Must be set before CreateDefaultDeviceInformation, which reads
            // IsBcAndMaskingSupported from it.
            DeviceProperties = DRATELIO.Hardware.DeviceManagement.Class.DeviceProperties.CreateFromCache(DeviceId);
            // DeviceInformation is still null here, so SerialNumber and ProbeNumber start as null
            // through the ?. reads.
            DeviceInformation = CreateDefaultDeviceInformation();

            // At this point there is no connection, so the switch only stores the type and clears
            // IsPatientManagerActive.
            ResetConnectionType();
        }

        #endregion

        #region overrides

        public IDeviceProperties DeviceProperties { get; }
        public ConnectionType ConnectionType { get; private set; }
        public bool IsConnected { get; private set; }
        public int ProductId => 0x6001;

        #endregion

        #region properties

        private bool IsActive => m_connection != null;

        #endregion

        #region IDevice members

        public string Name => DeviceInformation.DisplayName;

        public DeviceInformation DeviceInformation { get; }

        public event LinkStatusChangedDelegate LinkStatusChanged;
        public event TestDataReceivedDelegate TestDataReceived;
        public event TestDataClearedDelegate TestDataCleared;
        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        public int MaxCapacity => 50;
        public bool SupportsId => false;

        #endregion

        #region private properties

        private DeviceEnum DeviceId => DeviceEnum.ER36;

        #region IDevice members

        public bool IsPcConnectionLicensed => true;
        public bool HasBluetoothSupport => true;

        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// Carries over SerialNumber and ProbeNumber from any existing DeviceInformation;
        /// audiometry air conduction and dual-ear transfer start as unsupported.
        /// </summary>
        private DeviceInformation CreateDefaultDeviceInformation()
        {
            return new DeviceInformation
            {
                Id = DeviceId,
                IsAudiometryAcSupported = false,
                IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported,
                IsDualEarTransferSupported = false,
                DisplayName = DeviceId.DisplayName(),
                SerialNumber = DeviceInformation?.SerialNumber,
                ProbeNumber = DeviceInformation?.ProbeNumber
            };
        }

        /// <summary>
        /// Does nothing when a connection object already exists. Over Bluetooth, IsConnected only
        /// reflects whether the connection object could be built, and listeners hear that result at
        /// once. Over USB, IsConnected is left unchanged and detection is started instead;
        /// PerformConnection sets it later.
        /// </summary>
        public async void Activate()
        {
            if (IsActive)
                return;

            switch (ConnectionType)
            {
                case ConnectionType.Bluetooth:
                    IsConnected = await InitializeConnection();
                    LinkStatusChanged?.Invoke(IsConnected, null);
                    break;

                case ConnectionType.Usb:
                    if (await InitializeConnection())
                        m_usbDetector?.Detect(ProductId);
                    break;

                default:
                    throw new InvalidEnumArgumentException(nameof(ConnectionType), (int)ConnectionType, typeof(ConnectionType));
            }
        }

        /// <summary>
        /// Always rebuilds the port provider first. Over Bluetooth it needs port info before the
        /// connection is created; if the lookup fails it returns false and leaves m_connection
        /// null, so IsActive stays false. The error handler hooked here is removed again in
        /// ReleaseConnection.
        /// </summary>
        private async Task<bool> InitializeConnection()
        {
            if (InitializePortProvider())
            {
                switch (ConnectionType)
                {
                    case ConnectionType.Usb:
                        m_connection = DRATELIO.Devices.ER36.Class.ConnectionFactory.Create(DRATELIO.Devices.ER36.Enums.ConnectionType.USB);
                        break;

                    case ConnectionType.Bluetooth:
                        if (!await InitializePortInfo())
                            return false;

                        // Over Bluetooth the hardware serial comes from the paired device's
                        // address rather than from the detector.
                        m_hwSerialNumber = m_comPortInfo?.DeviceInfo?.Address;

                        m_connection = DRATELIO.Devices.ER36.Class.ConnectionFactory.Create(DRATELIO.Devices.ER36.Enums.ConnectionType.Bluetooth);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                m_connection.ErrorOccured += OnErrorOccured;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Disposes any earlier provider first so only one is alive. Every supported type returns
        /// true, and an unknown type throws instead of returning false.
        /// </summary>
        private bool InitializePortProvider()
        {
            ReleasePortProvider();

            switch (ConnectionType)
            {
                case ConnectionType.Usb:
                    m_portProvider = new UsbPortProvider(VendorId, ProductId);
                    break;

                case ConnectionType.Bluetooth:
                    // The Bluetooth provider is keyed by the same name that ResetConnectionType
                    // checks for pairing.
                    m_portProvider = new BluetoothPortProvider(this.GetBluetoothName());
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return true;
        }

        /// <summary>
        /// A null result leaves m_comPortInfo as it was and returns false.
        /// </summary>
        private async Task<bool> InitializePortInfo()
        {
            var result = await m_portProvider.GetComPortInfoAsync();
            if (result != null)
            {
                m_comPortInfo = result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only logs the error code and message; link state and IsConnected are not changed by
        /// connection errors.
        /// </summary>
        private void OnErrorOccured(ErrorCode errorCode, Exception exception)
        {
            MessageLogger.Instance.LogError(GetType(), $"{errorCode}: {exception.Message}", exception);
        }

        /// <summary>
        /// Deactivate returns before its close finishes, so ReleasePortProvider runs without
        /// waiting for it.
        /// </summary>
        public void Dispose()
        {
            Deactivate();
            ReleasePortProvider();
        }

        #endregion

        #region IDevicePatientSource members

        public void RequestMeasurements()
        {
            // When the current type is USB, PerformConnection only switches to Bluetooth and
            // reactivates, so a second request is needed to download. Failures go to the logger
            // instead of the caller.
            PerformConnection(ConnectionType.Bluetooth).FireAndForgetSafeAsync(MessageLogger.Instance);
        }

        /// <summary>
        /// Runs as an iterator, so UpdateDeviceProperties and the conversions happen only on
        /// enumeration; callers materialize it with ToList or SingleOrDefault. LastEars yields one
        /// anonymous patient and AllTests yields one per PatientList entry. SaveMode.None throws,
        /// and any other value yields nothing.
        /// </summary>
        private IEnumerable<IDevicePatient> GetDevicePatients(ER36Data eroScanData)
        {
            UpdateDeviceProperties(eroScanData);

            switch (eroScanData?.SaveMode)
            {
                case SaveMode.LastEars:
                    yield return CreateDevicePatient(eroScanData);
                    break;

                case SaveMode.AllTests:
                    foreach (var patient in eroScanData.PatientList)
                        yield return CreateDevicePatient(eroScanData, patient);
                    break;

                case SaveMode.None:
                    throw new InvalidEnumArgumentException(nameof(SaveMode));
            }
        }

        /// <summary>
        /// The converted result's device information is copied onto this device before the patient
        /// is built, so serial and probe follow the latest download.
        /// </summary>
        private IDevicePatient CreateDevicePatient(ER36Data eroScanData)
        {
            var testData = DataConverter.Convert(eroScanData);
            UpdateDeviceInformation(testData.DeviceInformation);

            var result = new DevicePatient
            {
                TestDataList = new[]
                {
                    testData
                }
            };
            return result;
        }

        /// <summary>
        /// Converts only the tests of patient.Id, and the test with the newest CreateDate supplies
        /// the device information. Id -1 gets the localized no-name text as last name, and a
        /// missing birth date becomes DateTime's default value.
        /// </summary>
        private IDevicePatient CreateDevicePatient(ER36Data eroScanData, Patient patient)
        {
            var testDatas = DataConverter.Convert(eroScanData, patient.Id).ToList();
            var lastTestData = testDatas?.OrderBy(t => t.Get<IMeasurements>().CreateDate)
                .LastOrDefault();
            var deviceInformation = lastTestData?.DeviceInformation;
            if (deviceInformation != null)
            {
                UpdateDeviceInformation(deviceInformation);
            }
            var lastName = patient.Id == -1 ? LanguageReader.Instance.GetString(StringIDEnum.NO_NAME_GIVEN) : patient.LastName;

            var result = new DevicePatient(patient.FirstName, lastName, patient.DateOfBirth.GetValueOrDefault(), patient.Guid)
            {
                TestDataList = testDatas
            };
            return result;
        }

        /// <summary>
        /// SNR maps to SNRUVL and Value to RAW, and both are written to the cache. None clears
        /// DisplayType without caching, so the next construction still reads the last cached
        /// display type; any other value throws.
        /// </summary>
        private void UpdateDeviceProperties(ER36Data eroScanData)
        {
            switch (eroScanData.InstrumentGraphType)
            {
                case InstrumentGraphType.SNR:
                    DeviceProperties.DisplayType = DisplayTypeEnum.SNRUVL;
                    (DeviceProperties as DeviceProperties)?.Cache();
                    break;

                case InstrumentGraphType.Value:
                    DeviceProperties.DisplayType = DisplayTypeEnum.RAW;
                    (DeviceProperties as DeviceProperties)?.Cache();
                    break;

                case InstrumentGraphType.None:
                    DeviceProperties.DisplayType = null;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A null argument clears serial and probe and sets dual-ear transfer to true. Each call
        /// raises LinkStatusChanged with no state and the current hardware serial.
        /// </summary>
        private void UpdateDeviceInformation(DeviceInformation deviceInformation)
        {
            DeviceInformation.SerialNumber = deviceInformation?.SerialNumber;
            DeviceInformation.ProbeNumber = deviceInformation?.ProbeNumber;
            DeviceInformation.IsDualEarTransferSupported = deviceInformation?.IsDualEarTransferSupported ?? true;

            LinkStatusChanged?.Invoke(null, m_hwSerialNumber);
        }

        #endregion

        #region IDevicePatientDestination members

        public void RequestDeactivation()
        {
        }

        public void Deactivate()
        {
            // Returns at once; closing and releasing finish in the background, and failures are
            // passed to the logger.
            DeactivateAsync().FireAndForgetSafeAsync(MessageLogger.Instance);
        }

        /// <summary>
        /// Closes only when connected, but always drops the connection object when one exists. The
        /// port provider and ConnectionType are left as they are.
        /// </summary>
        private async Task DeactivateAsync()
        {
            if (IsActive)
            {
                if (IsConnected)
                {
                    await m_connection.CloseAsync();
                    IsConnected = false;
                }

                ReleaseConnection();
            }
        }

        private void ReleaseConnection()
        {
            // Cleared even when there is no connection, so patient download and upload throw
            // InvalidOperationException until a later AllTests connection sets it again.
            DeviceInformation.IsPatientManagerActive = false;

            if (m_connection == null)
                return;

            m_connection.ErrorOccured -= OnErrorOccured;
            m_connection = null;
        }

        private void ReleasePortProvider()
        {
            if (m_portProvider == null)
                return;

            m_portProvider.Dispose();
            m_portProvider = null;
        }

        /// <summary>
        /// Answers from local flags only, without a round trip to the instrument.
        /// </summary>
        public Task<bool> CheckForResponse()
        {
            var isConnected = IsActive && IsConnected;

            return Task.FromResult(isConnected);
        }

        public void ResetAllMeasurements()
        {
        }

        /// <summary>
        /// Inactive returns an empty list, while active without patient manager throws. ToList runs
        /// inside the try, so conversion errors are logged as well before being rethrown.
        /// </summary>
        public async Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null)
        {
            if (!IsActive)
            {
                return Enumerable.Empty<IDevicePatient>();
            }

            if (!DeviceInformation.IsPatientManagerActive)
            {
                throw new InvalidOperationException();
            }

            try
            {
                var downloadMode = includeMeasurements ? DownloadMode.PatientsAndMeasurements : DownloadMode.PatientsOnly;
                var eroScanData = await m_connection.DownloadResultsAsync(downloadMode, progress);

                return GetDevicePatients(eroScanData).ToList();
            }
            catch (Exception exception)
            {
                MessageLogger.Log(LogLevel.Error, this, "failed to download patients from EroScan", exception);
                throw;
            }
        }

        /// <summary>
        /// Unlike the download, failures are logged and reported as false rather than rethrown.
        /// Only name, birth date and UniqueId, sent as Guid, reach the instrument.
        /// </summary>
        public async Task<bool> PutDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
        {
            if (!IsActive)
            {
                return false;
            }

            if (!DeviceInformation.IsPatientManagerActive)
            {
                throw new InvalidOperationException();
            }

            try
            {
                var patients = devicePatients.Select(p => new Patient
                {
                    FirstName = p.FirstName,
                    LastName = p.LastName,
                    DateOfBirth = p.BirthDate,
                    Guid = p.UniqueId
                })
                .ToList();

                return await m_connection.UploadPatientListAsync(patients, progress);
            }
            catch (Exception exception)
            {
                MessageLogger.Log(LogLevel.Error, this, "failed to upload patients to EroScan", exception);

                return false;
            }
        }

        /// <summary>
        /// Reports USB plug and unplug for the given serial. When inactive it only switches to USB
        /// and forwards the state, for example (true, serial) on plug-in. When active, connecting
        /// refreshes port info and connects; disconnecting closes the link, returns to the type
        /// chosen by pairing and reports false.
        /// </summary>
        public async void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            m_hwSerialNumber = serialNumber;

            if (!IsActive)
            {
                SetConnectionType(ConnectionType.Usb);
                LinkStatusChanged?.Invoke(connecting, m_hwSerialNumber);
                return;
            }

            m_linked = connecting;

            if (connecting)
            {
                if (await InitializePortInfo())
                    LinkStatusChanged?.Invoke(null, null);

                await PerformConnection(ConnectionType.Usb);
            }
            else
            {
                if (IsConnected)
                {
                    await m_connection.CloseAsync();
                    IsConnected = false;
                }

                ResetConnectionType();
                LinkStatusChanged?.Invoke(false, m_hwSerialNumber);
            }
        }

        /// <summary>
        /// If the requested type differs from the current one, it only switches and reactivates,
        /// and no download happens on that call. Otherwise it connects and downloads device
        /// information or the current patient; a failed or throwing connect leaves the empty data
        /// object in place for the save-mode check.
        /// </summary>
        private async Task PerformConnection(ConnectionType connectionType)
        {
            if (ConnectionType != connectionType)
            {
                await ActivateConnectionType(connectionType);
                return;
            }

            var eroScanData = ER36Data.CreateEmpty();

            try
            {
                var result = await m_connection.ConnectAsync(m_comPortInfo?.Name);
                if (result)
                    eroScanData = await m_connection.DownloadResultsAsync(DownloadMode.DeviceInfoOrPatient, null);
            }
            catch (Exception exception)
            {
                MessageLogger.Log(LogLevel.Error, this, "failed to connect for results from EroScan", exception);
            }

            // No usable save mode was read. The short delay gives a concurrent unplug or
            // deactivation time to land. If the link is gone or unlinked, only the link state is
            // reported; otherwise the port is closed and the user is told to select a patient on
            // the instrument. Both paths report true to listeners.
            if (SaveMode.None == eroScanData.SaveMode)
            {
                await Task.Delay(100);

                if (!IsActive || !m_linked)
                {
                    LinkStatusChanged?.Invoke(true, m_hwSerialNumber);
                    return;
                }

                await m_connection.CloseAsync();

                await DialogHandler.PromptUserAsync(
                    LanguageReader.Instance.GetString(StringIDEnum.NO_PATIENT_SELECTED),
                    string.Format(LanguageReader.Instance.GetString(StringIDEnum.DEVICE_MUST_SELECT_PATIENT), DeviceInformation.DisplayName),
                    PromptButtons.OK,
                    PromptImage.Error);

                LinkStatusChanged?.Invoke(true, m_hwSerialNumber);
                return;
            }

            // Reached only with a LastEars or AllTests save mode; only AllTests enables the
            // patient manager calls.
            IsConnected = true;
            DeviceInformation.IsPatientManagerActive = SaveMode.AllTests == eroScanData.SaveMode;

            LinkStatusChanged?.Invoke(true, m_hwSerialNumber);

            if (!DeviceInformation.IsPatientManagerActive)
            {
                // LastEars produces exactly one patient with one test. Single throws if the list
                // holds more, and IsNull results are dropped without raising TestDataReceived.
                var testData = GetDevicePatients(eroScanData).SingleOrDefault()?.TestDataList?.Single();
                if (testData != null && !testData.IsNull())
                {
                    TestDataReceived?.Invoke(testData);
                }

                // A single-result transfer closes the link at once. After an AllTests read only
                // Bluetooth closes; USB stays open for later downloads.
                await m_connection.CloseAsync();
            }
            else if (ConnectionType.Bluetooth == ConnectionType)
            {
                await m_connection.CloseAsync();
            }

        }

        /// <summary>
        /// Bluetooth is chosen whenever the instrument is paired, even if it is also plugged in
        /// over USB.
        /// </summary>
        private void ResetConnectionType()
        {
            var connectionType = BluetoothDeviceChecker.IsDevicePaired(this.GetBluetoothName()) ? ConnectionType.Bluetooth : ConnectionType.Usb;

            SetConnectionType(connectionType);
        }

        /// <summary>
        /// Same type is a no-op and keeps the connection. A new type drops the connection object
        /// but leaves the port provider to be replaced on the next activation.
        /// </summary>
        private void SetConnectionType(ConnectionType connectionType)
        {
            if (connectionType == ConnectionType)
                return;

            ReleaseConnection();

            ConnectionType = connectionType;
        }

        /// <summary>
        /// Closes the current link, switches type, tells listeners the state is unknown, and then
        /// starts Activate, which is not awaited.
        /// </summary>
        private async Task ActivateConnectionType(ConnectionType connectionType)
        {
            if (connectionType == ConnectionType)
                return;

            await DeactivateAsync();

            SetConnectionType(connectionType);

            LinkStatusChanged?.Invoke(null, null);

            Activate();
        }

        #endregion
    }

    #endregion

    #region class(es)

    internal static class ExtensionMethods
    {
        #region methods

        /// <summary>
        /// Refer maps to Fail, SealError to Error and CannotObtainP to NoResponse; any unlisted
        /// outcome becomes None.
        /// </summary>
        internal static MeasurementStatus ToMeasurementType(this TestOutcome outcome)
        {
            switch (outcome)
            {
                case TestOutcome.Noisy:
                    return MeasurementStatus.Noisy;
                case TestOutcome.Pass:
                    return MeasurementStatus.Pass;
                case TestOutcome.Refer:
                    return MeasurementStatus.Fail;
                case TestOutcome.SealError:
                    return MeasurementStatus.Error;
                case TestOutcome.CannotObtainP:
                    return MeasurementStatus.NoResponse;
                default:
                    return MeasurementStatus.None;
            }
        }

        /// <summary>
        /// Asterisks become spaces before trimming, so a name like "DP 4s*" matches "DP 4s" and
        /// maps to DP4s. Unlisted names map to Unknown, and a null name throws on Replace.
        /// </summary>
        private static OaeProtocolType ToProtocolType(this string protocolName)
        {
            var name = protocolName.Replace("*", " ").Trim();
            switch (name)
            {
                case "DP 4s":
                    return OaeProtocolType.DP4s;
                case "DP 2s":
                    return OaeProtocolType.DP2s;
                case "DP 2.0-5.0":
                    return OaeProtocolType.DP2s5s;

                case "DP 1.5-6.0":
                    return OaeProtocolType.DP1s5s6s;

                case "DP 1.6-8.0":
                    return OaeProtocolType.DP1s6s8s;

                case "DP 1.5-12":
                    return OaeProtocolType.DP1s5s12s;

                case "TE 64s":
                    return OaeProtocolType.TE64s;

                case "TE 32s":
                    return OaeProtocolType.TE32s;

                case "TE 1.5-4.0":
                    return OaeProtocolType.TE1s5s4s;

                case "TE 0.7-4.0":
                    return OaeProtocolType.TE0s7s4s;

                default:
                    return OaeProtocolType.Unknown;
            }
        }

        /// <summary>
        /// Unlike the outcome mapping, an unlisted status throws, which aborts conversion of the
        /// whole result.
        /// </summary>
        private static MeasurementStatus ToMeasurementStatus(this Status status)
        {
            switch (status)
            {
                case Status.None:
                    return MeasurementStatus.None;

                case Status.Pass:
                    return MeasurementStatus.Pass;

                case Status.Fail:
                    return MeasurementStatus.Fail;

                case Status.FrequencyNotUsed:
                    return MeasurementStatus.Masking;

                case Status.Error:
                    return MeasurementStatus.Error;

                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        /// <summary>
        /// Deferred like the other iterators. Stimulus levels are copied only for DP, so TE
        /// frequencies keep their default levels.
        /// </summary>
        private static IEnumerable<Common.TestData.Oae.Frequency> ToOaeFrequencies(this IEnumerable<SingleFrequency> deviceFrequencies, OaeSimpleType type)
        {
            foreach (var singleFrequency in deviceFrequencies)
            {
                var frequency = new Common.TestData.Oae.Frequency()
                {
                    DistortionProduct = singleFrequency.DistortionProduct,
                    Value = singleFrequency.Frequency,
                    NoiseFloor = singleFrequency.NoiseFloor,
                    NumberOfBlockAcceptedPercent = singleFrequency.NumberOfBlockAcceptedPercent,
                    SignalToNoiseRatio = singleFrequency.SignalToNoiseRatio,
                    Status = singleFrequency.Summary.ToMeasurementStatus()
                };

                if (OaeSimpleType.DP == type)
                {
                    frequency.SoundPressureLevel1 = singleFrequency.SoundPressureLevel1;
                    frequency.SoundPressureLevel2 = singleFrequency.SoundPressureLevel2;
                }

                yield return frequency;
            }
        }

        /// <summary>
        /// Ear side and graph type are matched by enum name. A name missing from the target enum
        /// leaves TryParse's default value. A Blocks value of 0 becomes 0.5 and any other is
        /// copied, so 4 gives 4.0. An asterisk anywhere in the protocol name marks it as modified.
        /// </summary>
        internal static Common.TestData.Oae.OtoacousticEmission ToOaeMeasurement(this TestResult result, InstrumentGraphType instrumentGraphType)
        {
            if (result == null)
                throw new ArgumentNullException(nameof(result));

            Enum.TryParse(result.EarSide.ToString(), out EarSide earSide);
            Enum.TryParse(instrumentGraphType.ToString(), out Common.TestData.Enums.InstrumentGraphType graphType);
            var oae = new Common.TestData.Oae.OtoacousticEmission
            {
                EarSide = earSide,
                PassSignalToNoiseRatio = result.Settings.PassSignalToNoiseRatio,
                PassFrequency = result.Settings.PassFrequency,
                ProtocolType = result.Settings.ProtocolName.ToProtocolType(),
                IsProtocolModified = result.Settings.ProtocolName.Contains("*"),
                RecordVersion = result.RecordVersion,
                Result = result.TestOutcome.ToMeasurementType(),
                AutoStop = result.Settings.AutoStop,
                MinPassSetting = result.Settings.MinPassSetting,
                NumberFrequencies = result.Settings.NumberFrequencies,
                ReverseFrequency = result.Settings.ReverseFrequency,
                InstrumentGraphType = graphType,
                AveragingTime = result.Settings.Blocks == 0 ? 0.5 : result.Settings.Blocks
            };

            // Test types outside TE and the DP family leave Type, peak, duration and target levels
            // at their defaults.
            switch (result.TestType)
            {
                case TestType.TE:
                    oae.Type = OaeSimpleType.TE;
                    if (result.TePeak.HasValue)
                        oae.Peak = result.TePeak.Value;
                    if (result.TeTestTime.HasValue)
                        oae.Duration = result.TeTestTime.Value;
                    break;

                case TestType.DP:
                case TestType.DPHighFrequency:
                case TestType.DP8Frequencies:
                case TestType.DP12Frequencies:
                    oae.Type = OaeSimpleType.DP;
                    oae.TargetSoundPressureLevel1 = result.Settings.TargetSoundPressureLevel1;
                    oae.TargetSoundPressureLevel2 = result.Settings.TargetSoundPressureLevel2;
                    break;
            }

            // Runs after Type is set because the frequency copy depends on it; ToArray makes the
            // deferred mapping run here, so a status error surfaces from this call.
            oae.Frequencies = result.Frequencies.ToOaeFrequencies(oae.Type).ToArray();

            return oae;
        }

        /// <summary>
        /// TrimStart removes any leading run of 'M' and 'E' in any order, so "ME123" gives "123",
        /// "EM5" gives "5", and "MEM" gives an empty string.
        /// </summary>
        internal static string RemovePrefix(this string serialNumber) => serialNumber.TrimStart('M', 'E');

        #endregion
    }

    #endregion
}
