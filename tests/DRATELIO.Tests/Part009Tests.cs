/*
 * Drives SingleDeviceManager against simulated units of several device types and checks how each
 * unit's raw records become ITestData. Each test creates a manager for its device types,
 * subscribes a handler, gets and activates a device, and plugs the unit onto the simulated USB
 * bus. Data then arrives through DeviceTestDataReceivedEventArgs handlers or a patient download
 * and is compared field by field. Plug and Unplug keep m_plugged in step with the bus so that
 * Dispose can remove whatever a test left behind. Each registered simulated unit is removed again
 * in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Dratelio.Paris.InterfaceTypes;
using Dratelio.ParisConnector;
using Dratelio.Platform.Mars.Class;
using Dratelio.Platform.Mars.Devices;
using Dratelio.Platform.Mars.Enum;
using Dratelio.Rome;
using Dratelio.Rome.Audiometry;
using Dratelio.Rome.Impedance;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Devices.ER36.Class;
using DRATELIO.Devices.ER36.Data;
using DRATELIO.Hardware.DeviceManagement;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.easyTympConnector;
using DRATELIO.Hardware.easyTympConnector.RootObjects;
using DRATELIO.Hardware.Pilot;
using DRATELIO.Hardware.Pilot.Common.Audiometry;
using DRATELIO.Hardware.Pilot.Common.Enums;
using DRATELIO.Hardware.Pilot.Common.Settings;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using Xunit;
using EarSide = DRATELIO.Common.TestData.Enums.EarSide;
using ER36 = DRATELIO.Devices.ER36;
using ETConnector = DRATELIO.Hardware.easyTympConnector;
using Mars = Dratelio.Platform.Mars;
using PilotCommon = DRATELIO.Hardware.Pilot.Common;

namespace DRATELIO.Tests
{
    // The simulated USB bus and the simulated units are machine-wide, as real devices are, so these
    // tests run one after another.
    [Collection(nameof(Part009Tests))]
    public class Part009Tests : IDisposable
    {
        /// <summary>
        /// This vendor id is used for most units; the ER36 unit is plugged under a different vendor
        /// and product pair.
        /// </summary>
        private const int DratelioVendorId = 0x0EEA;
        /// <summary>
        /// Holds the product id and serial of each unit still plugged, the two values UsbBus.Unplug
        /// needs.
        /// </summary>
        private readonly List<(int ProductId, string Serial)> m_plugged = new List<(int, string)>();

        /// <summary>
        /// Runs once before any test of the class, so the cache folder is fixed before the first
        /// device object reads or writes its properties. A value already set in the environment is
        /// kept as it is.
        /// </summary>
        static Part009Tests()
        {
            // Device properties are cached under DirectoryNames.Dratelio, which takes this folder.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRATELIO_DATA_DIR")))
                Environment.SetEnvironmentVariable("DRATELIO_DATA_DIR", Path.Combine(Path.GetTempPath(), "DRATELIO.Tests"));
        }

        /// <summary>
        /// xUnit disposes the class instance after each test. Any unit a test left plugged, for
        /// example after a failed assertion, is then taken off the shared bus.
        /// </summary>
        public void Dispose() => m_plugged.ForEach(p => UsbBus.Unplug(p.ProductId, p.Serial));

        private void Plug(int vendorId, int productId, string serial, string port = null)
        {
            // The unit is recorded before plugging, so Dispose knows about it as soon as it may be
            // on the bus.
            m_plugged.Add((productId, serial));
            UsbBus.Plug(vendorId, productId, serial, port);
        }

        private void Unplug(int productId, string serial)
        {
            // Tuples compare by value, so this removes the first entry with the same product id
            // and serial. Dispose then does not unplug that unit a second time.
            m_plugged.Remove((productId, serial));
            UsbBus.Unplug(productId, serial);
        }

        /// <summary>
        /// Task.WhenAny returns whichever task finishes first. If the 5000 ms delay wins,
        /// Assert.Same fails, so a missing event becomes a failure after five seconds rather than a
        /// hang. The second await yields the result, or rethrows the task's exception, which
        /// WhenAny does not do.
        /// </summary>
        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
            return await task;
        }

        /// <summary>
        /// Builds a record with firmware 1.4 and a tone frequency list in which 750 is switched
        /// off. The first test expects only 500 and 1000 as available air frequencies, and the
        /// table display mode to come through as DisplayTypeEnum.Table.
        /// </summary>
        private static PilotCommon.Pilot PilotRecord(params PilotCommon.Measurement[] measurements) => new PilotCommon.Pilot
        {
            DeviceInfo = new PilotCommon.DeviceInfo
            {
                FirmwareVersion = "1.4",
                Settings = new DeviceSettings
                {
                    Tone = new DRATELIO.Hardware.Pilot.Common.Settings.ToneSettings
                    {
                        AudDisplayMode = DisplayModeEnum.Table,
                        Frequencies = new Frequencies
                        {
                            Frequency = new[]
                            {
                                new Frequency { Text = SwitchEnum.On, Value = 500 },
                                new Frequency { Text = SwitchEnum.Off, Value = 750 },
                                new Frequency { Text = SwitchEnum.On, Value = 1000 },
                            }
                        }
                    }
                }
            },
            Measurements = new PilotCommon.Measurements { Measurement = measurements },
        };

        /// <summary>
        /// Each measurement carries the same two thresholds, 500 not heard at 30 and 1000 heard at
        /// 20. The transducer is TDH39 unless another is given. The multi presentation is expected
        /// back as MultiBleep.
        /// </summary>
        private static PilotCommon.Measurement PilotMeasurement(MeasurementTypesEnum type, EarSideEnum ear, string transducer = "TDH39") => new PilotCommon.Measurement
        {
            MeasurementType = type,
            Earside = ear,
            Presentation = PresentationTypeEnum.Multi,
            Thresholds = new Thresholds
            {
                Threshold = new[]
                {
                    new ThresholdValue { Frequency = 500, Intensity = 30, Status = StatusEnum.NotHeard, Transducer = transducer },
                    new ThresholdValue { Frequency = 1000, Intensity = 20, Status = StatusEnum.Heard, Transducer = transducer },
                }
            },
        };

        [Fact]
        public void PilotTest_PluggedAndActivated_DeliversItsRecordAsAutomaticToneAudiometry_UntilUnsubscribed()
        {
            using var manager = new SingleDeviceManager(new[] { DeviceEnum.AVANT, DeviceEnum.ASP });
            var received = new List<DeviceTestDataReceivedEventArgs>();
            EventHandler<DeviceTestDataReceivedEventArgs> handler = (sender, e) => received.Add(e);
            // The handler is kept in a variable so the same delegate can be passed to Unsubscribe
            // later.
            manager.Subscribe(handler);
            var device = manager.GetDevice(DeviceEnum.AVANT);
            device.Activate();
            Plug(DratelioVendorId, 0x101B, "P-1");

            SimulatedPilot.Store(PilotRecord(PilotMeasurement(MeasurementTypesEnum.HL, EarSideEnum.Right), PilotMeasurement(MeasurementTypesEnum.PilotSpeech, EarSideEnum.Left)));
            // Results are read straight after this call, so the record is expected to be delivered
            // before it returns.
            device.RequestMeasurements();

            Assert.True(device.IsConnected);
            // The record holds an HL and a speech measurement but yields one event with one tone
            // audiometry; the speech measurement adds no tone.
            var args = Assert.Single(received);
            Assert.Equal((DeviceEnum.AVANT, "1.4"), (args.Device, args.TestData.DeviceInformation.FirmwareVersion));
            var tone = Assert.Single(args.TestData.Get<IAudiometryMeasurements>().ToneAudiometries);
            // The right-ear HL measurement on TDH39 is expected as air conduction with automatic
            // thresholds.
            Assert.Equal((EarSide.Right, ConductionTypes.AC, SubMeasurementTypesEnum.HL, ThresholdMethodEnum.Automatic, DisplayTypeEnum.Table, TransducerType.TDH39),
                (tone.EarSide, tone.ConductionTypes, tone.MeasurementType, tone.ThresholdMethod, tone.DisplayType, tone.Transducer));
            Assert.Equal(new[] { 500, 1000 }, tone.AvailableAirFrequencies);
            // The not-heard 500 Hz point keeps its intensity of 30.
            Assert.Equal(new[] { (500, (int?)30, ToneAudiometryStatus.NotHeard, (PulseTypeEnum?)PulseTypeEnum.MultiBleep), (1000, 20, ToneAudiometryStatus.Heard, PulseTypeEnum.MultiBleep) },
                tone.Thresholds.Select(t => (t.Frequency, t.Intensity, t.Status, t.PresentationType)));

            // A speech-only record gives no thresholds and no event; after Unsubscribe nothing arrives.
            SimulatedPilot.Store(PilotRecord(PilotMeasurement(MeasurementTypesEnum.PilotSpeech, EarSideEnum.Left)));
            // No event comes here, because a record with only a speech measurement has nothing to
            // send.
            device.RequestMeasurements();
            manager.Unsubscribe(handler);
            SimulatedPilot.Store(PilotRecord(PilotMeasurement(MeasurementTypesEnum.HL, EarSideEnum.Left)));
            // This HL record would produce an event, but the handler is gone, so the count stays
            // at one.
            device.RequestMeasurements();
            Assert.Single(received);
        }

        [Fact]
        public void PilotTest_EachToneKeepsTheTransducerOfItsOwnThresholds()
        {
            using var manager = new SingleDeviceManager(new[] { DeviceEnum.AVANT });
            var received = new List<ITestData>();
            manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) => received.Add(e.TestData));
            var device = manager.GetDevice(DeviceEnum.AVANT);
            device.Activate();
            Plug(DratelioVendorId, 0x101B, "P-2");

            // Two HL measurements sit in one record, the right ear on TDH39 and the left on
            // HDA200. The tones come out in record order, each with the transducer of its own
            // thresholds rather than one shared value.
            SimulatedPilot.Store(PilotRecord(PilotMeasurement(MeasurementTypesEnum.HL, EarSideEnum.Right), PilotMeasurement(MeasurementTypesEnum.HL, EarSideEnum.Left, "HDA200")));
            device.RequestMeasurements();

            var tones = Assert.Single(received).Get<IAudiometryMeasurements>().ToneAudiometries;
            Assert.Equal(new[] { (EarSide.Right, TransducerType.TDH39), (EarSide.Left, TransducerType.HDA200) }, tones.Select(t => (t.EarSide, t.Transducer)));
        }

        [Fact]
        public async Task Ma28_ConnectsOnlyWithPcLicence_DownloadsTheMonitorSession_AndStoresPatients()
        {
            // The unit reports firmware 2.0 while its session carries 2.1, and the downloaded
            // record is expected to use the session's value. The session sits under a patient
            // marked as monitor.
            var unit = new SimulatedMarsUnit { Settings = new Ma28Settings { SymbolSet = Mars.Enum.SymbolSet.UK, DisplayMode = DisplayMode.Table } };
            unit.Informations.FirmwareVersion = "2.0";
            unit.Patients.Add(new Mars.Class.Patient
            {
                IsMonitor = true,
                Sessions =
                {
                    new Mars.Class.Session
                    {
                        Date = new DateTime(2024, 3, 1, 10, 0, 0),
                        FirmwareVersion = "2.1",
                        Thresholds =
                        {
                            new ThresholdPoint { Ear = Ear.Left, Conduction = Conduction.Bone, Frequency = 1000, Level = 15, IsResponse = true, MaskingLevel = 40 },
                            new ThresholdPoint { Ear = Ear.Right, Conduction = Conduction.Air, Frequency = 2000, Level = 35, IsResponse = true },
                            new ThresholdPoint { Ear = Ear.Right, Conduction = Conduction.Air, Frequency = 1000, Level = 25, IsResponse = false },
                        }
                    }
                }
            });
            // The unit is attached under 4121, the product id it is plugged with below, and Detach
            // in finally removes it even if the test fails.
            SimulatedMarsUnit.Attach(4121, unit);
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.ASP });
                // TrySetResult in the handlers ignores every event after the first; SetResult
                // would throw on a second event instead.
                var link = new TaskCompletionSource<bool?>();
                var data = new TaskCompletionSource<ITestData>();
                manager.Subscribe<DeviceConnectionStatusChangedEventArgs>((sender, e) => link.TrySetResult(e.IsLinked));
                manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) => data.TrySetResult(e.TestData));
                var device = manager.GetDevice(DeviceEnum.ASP);
                var storage = (IDevicePatientStorage)device;
                var patient = new DevicePatient("Ann", "Lee", new DateTime(1970, 5, 6), Guid.NewGuid(), "7");
                device.Activate();

                Plug(DratelioVendorId, 4121, "M-1");
                // The link comes up without a PC-connection licence, yet the unit gives no
                // response and the device reports itself unlicensed.
                Assert.True(await Within(link.Task));
                Assert.False(await device.CheckForResponse());
                Assert.False(device.IsPcConnectionLicensed);

                // After the licence is granted, the unit is plugged again and the next check is
                // expected to succeed. A new completion source is needed because the old one has
                // already completed and would ignore the next link event.
                unit.Informations.IsPcConnectionLicensed = true;
                Unplug(4121, "M-1");
                link = new TaskCompletionSource<bool?>();
                Plug(DratelioVendorId, 4121, "M-1");
                await Within(link.Task);
                Assert.True(await device.CheckForResponse());

                device.RequestMeasurements();
                var testData = await Within(data.Task);
                Assert.Equal("2.1", testData.DeviceInformation.FirmwareVersion);
                var tones = testData.Get<IAudiometryMeasurements>().ToneAudiometries.ToList();
                // Three points become two tones, one per ear and conduction: left bone first, then
                // right air.
                Assert.Equal(new[] { (EarSide.Left, ConductionTypes.BC), (EarSide.Right, ConductionTypes.AC) }, tones.Select(t => (t.EarSide, t.ConductionTypes)));
                Assert.Equal((AudiogramSymbolSetEnum.UK, DisplayTypeEnum.Table), (tones[1].SymbolSet, tones[1].DisplayType));
                // The right-air thresholds come out in rising frequency, although 2000 was given
                // before 1000. The point without a response is expected as NotHeard.
                Assert.Equal(new[] { (1000, (int?)25, ToneAudiometryStatus.NotHeard), (2000, 35, ToneAudiometryStatus.Heard) },
                    tones[1].Thresholds.Select(t => (t.Frequency, t.Intensity, t.Status)));
                // The bone point's masking level of 40 becomes its masked intensity.
                Assert.Equal(40, tones[0].Thresholds.Single().IntensityMasked);

                // The first put succeeds, and reading back gives the patient with its id, last
                // name and unique id. Putting the same patient again throws
                // InvalidOperationException.
                Assert.True(await storage.PutDevicePatientsAsync(new[] { patient }));
                var stored = Assert.Single(await storage.GetDevicePatientsAsync(false));
                Assert.Equal(("7", "Lee", patient.UniqueId), (stored.Id, stored.LastName, stored.UniqueId));
                await Assert.ThrowsAsync<InvalidOperationException>(() => storage.PutDevicePatientsAsync(new[] { patient }));

                // What the device reported is cached for the next device object of this type.
                using var next = new SingleDeviceManager(new[] { DeviceEnum.ASP });
                // This device object is never activated, so the UK symbol set is expected to come
                // from what the first device stored.
                Assert.Equal(AudiogramSymbolSetEnum.UK, next.GetDevice(DeviceEnum.ASP).DeviceProperties.AudiogramSymbolSet);
            }
            finally
            {
                SimulatedMarsUnit.Detach(4121);
            }
        }

        [Fact]
        public async Task Ma28_PuttingPatientsWithoutAConnection_GivesFalse()
        {
            using var manager = new SingleDeviceManager(new[] { DeviceEnum.ASP });
            var storage = (IDevicePatientStorage)manager.GetDevice(DeviceEnum.ASP);

            // No device is activated or plugged, and putting patients returns false rather than
            // throwing.
            Assert.False(await storage.PutDevicePatientsAsync(new[] { new DevicePatient("Ann", "Lee", new DateTime(1970, 5, 6), Guid.NewGuid(), "7") }));
        }

        /// <summary>
        /// Wraps the given points, in their order, in one session with a fixed start date.
        /// </summary>
        private static Dratelio.Paris.InterfaceTypes.Session ParisSession(params ToneAudiometryMeasurementPoint[] points) =>
            new Dratelio.Paris.InterfaceTypes.Session(points.ToList()) { StartDate = new DateTime(2024, 4, 2) };

        [Fact]
        public void Ma42_SendsSessionsAsTheyCome_AndHoldsBackAveragesTakenOffATestScreen()
        {
            // The unit is registered under the serial it is plugged with below. Its phone
            // transducer is calibrated as DD45, and the tone is expected to carry DD45 as its
            // transducer type.
            var unit = new SimulatedParisUnit("42-1") { Settings = new Dratelio.Paris.InterfaceTypes.Settings(Region.International) };
            unit.DeviceInformationModel.Transducers.Add(new TransducerCalibration { Transducer = Transducer.Phone, TransducerType = ZALNERO.Common.GeneralHardware.Audiometer.Calibration.TransducerType.DD45, IsCalibrated = true });
            SimulatedParisUnit.Register(unit);
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.Paris });
                var received = new List<ITestData>();
                manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) => received.Add(e.TestData));
                var device = manager.GetDevice(DeviceEnum.Paris);
                device.Activate();
                Plug(DratelioVendorId, 4122, "42-1");
                // The device counts as connected as soon as Plug returns, with no await.
                Assert.True(device.IsConnected);
                Assert.False(device.IsPcConnectionLicensed);
                Assert.Equal("42-1", device.DeviceInformation.SerialNumber);

                // Sessions stored while the tone test screen is shown are sent at once.
                unit.ShowScreen(Screen.ToneAudiometryTest);
                unit.StoreSession(ParisSession(
                    new ToneAudiometryMeasurementPoint { Frequency = 1000, Level = 40, IsPositiveResponse = true, EarSide = Dratelio.Paris.InterfaceTypes.EarSide.Left, Transducer = Transducer.Phone, ToneSignalType = ToneSignalType.Pulse },
                    new ToneAudiometryMeasurementPoint { Frequency = 500, Level = 50, IsPositiveResponse = true, EarSide = Dratelio.Paris.InterfaceTypes.EarSide.Left, Transducer = Transducer.Phone, IsMasked = true, MaskingLevel = 60, MaskingSignal = Signal.NarrowBandNoise }));
                // Both left-ear phone points form one tone, and the masked point supplies the
                // narrow-band masking signal.
                var tone = Assert.Single(Assert.Single(received).Get<IAudiometryMeasurements>().ToneAudiometries);
                Assert.Equal((EarSide.Left, ConductionTypes.AC, TransducerType.DD45, InputTypesEnum.NB), (tone.EarSide, tone.ConductionTypes, tone.Transducer, tone.SignalTypeMasking));
                // Thresholds keep the order in which they were stored, 1000 then 500. Only the
                // masked point has a masked intensity, 60.
                Assert.Equal(new[] { (1000, (int?)null), (500, 60) }, tone.Thresholds.Select(t => (t.Frequency, t.IntensityMasked)));

                // Averages stored while the settings menu is shown are held back, so no second
                // record arrives. Once the test screen is shown again, a record carrying the held
                // left phone average of 45 is sent.
                unit.ShowScreen(Screen.SettingsMenu);
                unit.StorePureToneAverages(new PureToneAverageModel { PtaPhoneLeft = 45 });
                Assert.Single(received);
                unit.ShowScreen(Screen.ToneAudiometryTest);
                Assert.Equal(2, received.Count);
                Assert.Equal(45, received[1].Get<IAudiometryMeasurements>().PureToneAverages.PhoneLeft);
            }
            finally
            {
                SimulatedParisUnit.Remove("42-1");
            }
        }

        /// <summary>
        /// Builds an OAE result with a TE peak of 12, zero blocks and one 2000 Hz point at level 64
        /// against a target of 65. Callers choose the ear, type, protocol name and outcome.
        /// </summary>
        private static TestResult OaeResult(ER36.Enums.EarSide ear, ER36.Enums.TestType type, string protocol, ER36.Enums.TestOutcome outcome) => new TestResult
        {
            PatientId = -1,
            TestDate = new DateTime(2024, 5, 3, 9, 0, 0),
            EarSide = ear,
            TestType = type,
            TestOutcome = outcome,
            TePeak = 12,
            Settings = new TestSettings { ProtocolName = protocol, Blocks = 0, TargetSoundPressureLevel1 = 65 },
            Frequencies = { new SingleFrequency { Frequency = 2000, SoundPressureLevel1 = 64, SignalToNoiseRatio = 9.5, Summary = ER36.Enums.Status.Pass } },
        };

        [Fact]
        public void EroScan_OverUsb_SendsTheLastEarsAsOneOaeRecord()
        {
            // The simulated instrument is static, so resetting it to null in finally keeps it out
            // of other tests. Both results are expected to arrive as one record under
            // SaveMode.LastEars.
            SimulatedER36.Instrument = new ER36Data
            {
                SerialNumber = "ME1234",
                ProbeSerialNumber = "PR-9",
                SaveMode = ER36.Enums.SaveMode.LastEars,
                InstrumentGraphType = ER36.Enums.InstrumentGraphType.SNR,
                TestResults =
                {
                    OaeResult(ER36.Enums.EarSide.Right, ER36.Enums.TestType.DP, "DP 4s*", ER36.Enums.TestOutcome.Pass),
                    OaeResult(ER36.Enums.EarSide.Left, ER36.Enums.TestType.TE, "TE 64s", ER36.Enums.TestOutcome.Refer),
                }
            };
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.ER36 });
                var received = new List<ITestData>();
                manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) => received.Add(e.TestData));
                var device = manager.GetDevice(DeviceEnum.ER36);
                device.Activate();
                // This unit is plugged with its own vendor and product pair and a port name; its
                // serial matches the instrument's.
                Plug(0x0403, 0x6001, "ME1234", "COM7");

                var testData = Assert.Single(received);
                // The instrument serial ME1234 is expected as 1234.
                Assert.Equal(("1234", "PR-9"), (testData.DeviceInformation.SerialNumber, testData.DeviceInformation.ProbeNumber));
                // The SNR graph type is expected as the SNRUVL display type.
                Assert.Equal(DisplayTypeEnum.SNRUVL, device.DeviceProperties.DisplayType);
                var oaes = testData.Get<IOaeMeasurements>().OtoacousticEmissions.ToList();
                // The trailing asterisk in DP 4s* marks the protocol as modified while it still
                // matches DP4s; TE 64s is unmodified. A Refer outcome is expected as Fail. The
                // peak of 12 shows only on the TE result, and the DP result shows 0.
                Assert.Equal(new[] { (EarSide.Right, OaeSimpleType.DP, OaeProtocolType.DP4s, true, (MeasurementStatus?)MeasurementStatus.Pass, 0),
                        (EarSide.Left, OaeSimpleType.TE, OaeProtocolType.TE64s, false, MeasurementStatus.Fail, 12) },
                    oaes.Select(o => (o.EarSide, o.Type, o.ProtocolType, o.IsProtocolModified, o.Result, o.Peak)));
                // The DP point keeps its level of 64 and an averaging time of 0.5, while the TE
                // point's level is expected to be null.
                Assert.Equal(((int?)64, 0.5), (oaes[0].Frequencies.Single().SoundPressureLevel1, oaes[0].AveragingTime));
                Assert.Null(oaes[1].Frequencies.Single().SoundPressureLevel1);
            }
            finally
            {
                SimulatedER36.Instrument = null;
            }
        }

        [Fact]
        public void TouchTymp_SplitsEachSessionByMeasurementKind_WithTheDeviceSettings()
        {
            // The settings give slow pump speed, UK symbols and uncompensated tympanograms, and
            // audiometry is enabled on the unit.
            var unit = new SimulatedRomeUnit("T-5");
            unit.Information.Audiometry = Dratelio.Rome.FeatureStatus.Enabled;
            unit.Settings = new Dratelio.Rome.Settings { PumpSpeed = PumpSpeed.Slow, SymbolSet = Dratelio.Rome.SymbolSet.UK, TympanogramCompensation = TympanogramCompensation.Uncompensated };
            SimulatedRomeUnit.Register(unit);
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.Rome });
                var received = new List<ITestData>();
                manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) => received.Add(e.TestData));
                var device = manager.GetDevice(DeviceEnum.Rome);
                device.Activate();
                Plug(DratelioVendorId, device.ProductId, "T-5");
                // The uncompensated setting shows in the device properties right after plugging.
                Assert.True(device.DeviceProperties.TympanometryIsUncompensated);

                // One session with two ETF test kinds and one session with audiometry give three
                // records in all, one per kind, in storage order.
                unit.StoreSession(new DBSession
                {
                    StartDate = new DateTime(2024, 6, 1),
                    ETFIntactTests = new List<DBETFIntactTest> { new DBETFIntactTest { EarSide = Dratelio.Rome.EarSide.Left, ProbeFrequency = 226, NormativeBox = new DBNormativeBox { MaximumVolumeInMicroLiter = 1500 } } },
                    ETFPerforatedTests = new List<DBETFPerforatedTest> { new DBETFPerforatedTest { EarSide = Dratelio.Rome.EarSide.Left, StartPressure = 200, SampleInterval = 500, Pressures = { 200, 150, 20 }, OpenedAt = { 500 } } },
                });
                unit.StoreSession(new DBSession
                {
                    StartDate = new DateTime(2024, 6, 2),
                    AudiometryTests = new List<DBAudiometryTest>
                    {
                        new DBAudiometryTest
                        {
                            EarSide = Dratelio.Rome.EarSide.Right, Transducer = SimpleOutputTransducer.AirConductor, PureToneAverage = 22.5,
                            MaskingType = SimpleMaskingType.NarrowBandNoise, Points = { new DBAudiometryPoint { Frequency = 1000, Level = 20, Response = PatientResponse.Response } }
                        }
                    },
                });

                Assert.Equal(3, received.Count);
                var etf1 = Assert.Single(received[0].Get<IImpedanceMeasurements>().Etf1s);
                // Slow pump speed is expected as 150, and 1500 microlitres as a maximum volume of
                // 1.5.
                Assert.Equal((EarSide.Left, 150, 1.5), (etf1.EarSide, etf1.PumpSpeed, etf1.NormativeBox.MaxVolume));
                var etf2 = Assert.Single(received[1].Get<IImpedanceMeasurements>().Etf2s);
                // The expected values fit three pressures taken 500 apart, 1.5 in all. The opening
                // at 500 falls on the second pressure, 150.
                Assert.Equal((1.5, 150.0), (etf2.TestDuration, etf2.OpenList.Single().Pressure));
                var audiometry = received[2].Get<IAudiometryMeasurements>();
                // The right air-conduction average of 22.5 becomes the right phone average.
                Assert.Equal(22.5, audiometry.PureToneAverages.PhoneRight);
                var tone = Assert.Single(audiometry.ToneAudiometries);
                // UK symbols map to BritishSociety and narrow-band noise to NarrowNoise.
                Assert.Equal((AudiogramSymbolSetEnum.BritishSociety, InputTypesEnum.NarrowNoise, ToneAudiometryStatus.Response),
                    (tone.SymbolSet, tone.SignalTypeMasking, tone.Thresholds.Single().Status));
            }
            finally
            {
                SimulatedRomeUnit.Remove("T-5");
            }
        }

        [Fact]
        public void TouchTymp_ToneTypeFollowsTheWarble_NotThePulsing()
        {
            // Only the warble part decides the tone type: pulse alone is a pure tone, and pulse
            // with warble is a warble.
            var signals = new[] { SimpleSignalType.Steady, SimpleSignalType.Pulse, SimpleSignalType.Warble, SimpleSignalType.PulseAndWarble };

            Assert.Equal(new PulseTypeEnum?[] { PulseTypeEnum.PureTone, PulseTypeEnum.PureTone, PulseTypeEnum.Warble, PulseTypeEnum.Warble },
                signals.Select(signal => Hardware.DeviceManagement.Devices.touchTymp.ExtensionMethods.ToTestDataPulseTypeEnum(signal)));
        }

        /// <summary>
        /// Builds a Setup element in a fixed namespace with the given protocol name and two tests.
        /// The tympanometry test has a normative box with minimum pressure -100 and maximum volume
        /// 1.5. The reflex growth test has a pure-tone stimulus.
        /// </summary>
        private static XmlElement EasyTympSetup(string protocolName)
        {
            var document = new XmlDocument();
            document.LoadXml(
                "<Setup xmlns=\"uuid:ee2fbfd9-47a5-4dc8-a9eb-42d9995802ab\"><ProtocolName>" + protocolName + "</ProtocolName>" +
                "<Test><Settings><TypeSettings><Tympanometry><NormativeBoxMinPressure>-100</NormativeBoxMinPressure>" +
                "<NormativeBoxMaxVolume>1.5</NormativeBoxMaxVolume></Tympanometry></TypeSettings></Settings></Test>" +
                "<Test><Settings><TypeSettings><ReflexGrowth><SubReflex><Stimulus>PureTone</Stimulus></SubReflex></ReflexGrowth></TypeSettings></Settings></Test>" +
                "</Setup>");
            return document.DocumentElement;
        }

        /// <summary>
        /// Each sub-reflex gets 85 samples of constant impedance against times 0 to 84.
        /// </summary>
        private static ETConnector.Measurements.SubReflex SubReflex(int level, bool detected) => new ETConnector.Measurements.SubReflex
        {
            Level = level,
            ReflexDetected = detected,
            ImpedanceList = Enumerable.Repeat(0.01, 85).ToList(),
            TimeList = Enumerable.Range(0, 85).ToList(),
        };

        [Fact]
        public async Task EasyTymp_Etf1At1000HzWithoutPeak_StartsItsCurveAtZero()
        {
            // An ETF test at 1000 Hz with peak compliance double.MaxValue, which this test treats
            // as having no peak.
            var unit = new SimulatedEasyTymp("E-4");
            unit.Patients.Add(new ETConnector.RootObjects.Patient
            {
                Id = "13", LastName = "Poe", UniqueId = Guid.NewGuid(),
                CombinedSessions =
                {
                    new CombinedSession
                    {
                        CreateDate = new DateTime(2024, 7, 3),
                        Sessions =
                        {
                            new ETConnector.RootObjects.Session
                            {
                                Side = ETConnector.Data.EarSide.Left,
                                Setup = EasyTympSetup("ETF"),
                                Tests =
                                {
                                    new Test { Measurements = { new ETConnector.Measurements.Tympanogram { TympanometryType = ETConnector.Measurements.Tympanogram.TympType.EtfNonPerforated, ProbeFrequency = 1000, EarVolume = 1.1, PeakCompliance = double.MaxValue, ImpedanceList = { 0.4, 1.9 }, PressureList = { -100, 0 } } } },
                                }
                            }
                        }
                    }
                }
            });
            SimulatedEasyTymp.Register(unit);
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.EasyTymp });
                var device = manager.GetDevice(DeviceEnum.EasyTymp);
                device.Activate();
                Plug(DratelioVendorId, device.ProductId, "E-4");

                var patient = Assert.Single(await ((IDevicePatientSource)device).GetDevicePatientsAsync(true));
                var etf1 = Assert.Single(patient.TestDataList.Single().Get<IImpedanceMeasurements>().Etf1s);
                // The curve is shifted by its first value, 0.4 - 0.4 = 0 and 1.9 - 0.4 = 1.5, and
                // not by the ear volume of 1.1.
                Assert.Equal(new[] { 0.0, 1.5 }, etf1.Curves.Single().YAxisData);
            }
            finally
            {
                SimulatedEasyTymp.Remove("E-4");
            }
        }

        [Fact]
        public async Task EasyTymp_PatientDownload_GivesOneImpedanceRecordPerCombinedSession()
        {
            var session = new ETConnector.RootObjects.Session
            {
                Side = ETConnector.Data.EarSide.Right,
                Setup = EasyTympSetup("Tymp very slow"),
                Tests =
                {
                    new Test { Measurements = { new ETConnector.Measurements.Tympanogram { ProbeFrequency = 226, EarVolume = 1.1, PeakCompliance = 0.6, PassFail = true, ImpedanceList = { 1.6, 1.7 }, PressureList = { -100, 0 } } } },
                    new Test { Measurements = { new ETConnector.Measurements.Reflex { StimulusFrequency = 1000, OutputType = ETConnector.Measurements.Reflex.OutputTypes.Ipsi, SubReflexList = { SubReflex(85, false), SubReflex(105, true) } } } },
                }
            };
            // ShowPassFail is set on the unit, and the tympanogram's PassFail of true is expected
            // as Pass.
            var unit = new SimulatedEasyTymp("E-3") { ShowPassFail = true };
            unit.Patients.Add(new ETConnector.RootObjects.Patient
            {
                Id = "12", LastName = "Roe", UniqueId = Guid.NewGuid(),
                CombinedSessions = { new CombinedSession { CreateDate = new DateTime(2024, 7, 1), Sessions = { session } }, new CombinedSession { CreateDate = new DateTime(2024, 7, 2) } }
            });
            SimulatedEasyTymp.Register(unit);
            try
            {
                using var manager = new SingleDeviceManager(new[] { DeviceEnum.EasyTymp });
                var device = manager.GetDevice(DeviceEnum.EasyTymp);
                device.Activate();
                Plug(DratelioVendorId, device.ProductId, "E-3");

                var patient = Assert.Single(await ((IDevicePatientSource)device).GetDevicePatientsAsync(true));
                Assert.Equal(("12", "Roe"), (patient.Id, patient.LastName));
                Assert.Equal(2, patient.TestDataList.Count);
                var impedance = patient.TestDataList[0].Get<IImpedanceMeasurements>();
                var tympanogram = Assert.Single(impedance.Tympanograms);
                // A pump speed of 50 is expected for the Tymp very slow protocol. The minimum
                // pressure of -100 comes from the setup XML.
                Assert.Equal((50, (MeasurementStatus?)MeasurementStatus.Pass, -100.0), (tympanogram.PumpSpeed, tympanogram.Status, tympanogram.NormativeBox.MinPressure));
                // Curve values are the impedances less the ear volume: 1.6 - 1.1 = 0.5 and 1.7 -
                // 1.1 = 0.6.
                Assert.Equal(new[] { 0.5, 0.6 }, tympanogram.YAxisData);
                // Each sub-reflex becomes a reflex spanning the whole level range, 85 to 105.
                // Undetected gives Refer and detected gives Pass, with the stimulus taken from the
                // setup.
                Assert.Equal(new[] { (85.0, 85.0, 105.0, (MeasurementStatus?)MeasurementStatus.Refer, StimulusType.PureTone), (105, 85, 105, MeasurementStatus.Pass, StimulusType.PureTone) },
                    impedance.Reflexes.Select(r => (r.Level, r.StartLevel, r.EndLevel, r.Status, r.StimulusType)));
                // The empty combined session gives a record with no impedance data.
                Assert.False(patient.TestDataList[1].HasData<IImpedanceMeasurements>());
            }
            finally
            {
                SimulatedEasyTymp.Remove("E-3");
            }
        }
    }
}
