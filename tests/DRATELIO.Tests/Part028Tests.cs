/*
 * Drives the Tesla hardware layer through a SimulatedTeslaAudiometer plugged into UsbCdcBus. The
 * constructor plugs a new device with its own serial before the hardware object is created, and
 * Dispose disconnects the hardware and then unplugs the device. The tests check the device's
 * channel state after calls through the hardware interfaces. They cover detection, connecting and
 * lost connection, and channel settings with level clipping. They also cover one measurement at a
 * time, calibration export, import and save, microphone calibration, the attenuator test, and
 * version and serial-number reading.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml;
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Hardware.TeslaHardware;
using UsbCdcDevices;
using Xunit;
using ZALNERO.Common.AudiometerCore;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.HitRem.Calibration;

namespace DRATELIO.Tests
{
    public class Part028Tests : IDisposable
    {
        /// <summary>
        /// A shared counter gives each test instance its own serial number. Interlocked.Increment
        /// keeps it unique when instances are built in parallel, and the first device gets 28001.
        /// </summary>
        private static long s_lastSerial = 28000;

        private readonly SimulatedTeslaAudiometer device;
        private readonly IGeneralHardware hardware;

        public Part028Tests()
        {
            // The hardware version 2.1.0 and the firmware version 5.3.7 set here are the values
            // VersionAndSerialNumber_AreRead expects to read back.
            device = new SimulatedTeslaAudiometer(Pids.Tesla1, Interlocked.Increment(ref s_lastSerial), 1, new Version(2, 1, 0), new Version(5, 3, 7));
            // The device is plugged before the factory creates the hardware, so its serial is
            // already among DetectedHardware.
            UsbCdcBus.Plug(device);
            hardware = TeslaHardwareFactory.CreateHardware(Pids.Tesla1);
        }

        public void Dispose()
        {
            // The hardware is disconnected before the device is unplugged.
            hardware.Disconnect();
            UsbCdcBus.Unplug(device);
        }

        [Fact]
        public void Hardware_IsDetectedConnectedResetAndDisconnected()
        {
            Assert.Contains(device.Serial, hardware.DetectedHardware);
            Assert.Equal("Tesla 1", hardware.ProductName);
            Assert.False(hardware.Connected);

            Assert.True(hardware.Connect(device.Serial));
            Assert.True(hardware.Connected);
            Assert.Equal(ConnectionType.Usb, hardware.ConnectionType);
            Assert.Equal(device.Serial, hardware.Serial);
            // Right after connecting, channel 0 of the device already holds 1000 Hz and level -10.
            Assert.Equal(1000, device.Channels[0].Frequency);
            Assert.Equal(-10f, device.Channels[0].Level);

            hardware.Disconnect();
            Assert.False(hardware.Connected);
            Assert.False(device.IsOpen);
            // No device on the bus has the serial + 1, so Connect returns false.
            Assert.False(hardware.Connect(device.Serial + 1));
        }

        [Fact]
        public void Hardware_ReportsLostConnection()
        {
            hardware.Connect(device.Serial);
            bool lost = false;
            hardware.ConnectionLost += () => lost = true;

            // ConnectionLost is expected to have fired by the time Unplug returns, since the flag
            // is checked on the very next line.
            UsbCdcBus.Unplug(device);

            Assert.True(lost);
            Assert.False(hardware.Connected);
        }

        [Fact]
        public void Audiometer_SetsFrequencyOutputAndClippedLevelAndSwitchesTone()
        {
            hardware.Connect(device.Serial);
            var audiometer = hardware.GetInterface<IFactory<IAudiometer2>>().Resolve();
            var channel = audiometer.Channel1;
            // This asks for the highest pure-tone HL level for DD45 at 1000 Hz (flat filter, no
            // free field). It gives the ceiling used below.
            double max = hardware.GetInterface<IAudiometerStandard>()
                .GetMaxLevels(SignalType.PureTone, TransducerType.DD45, new[] { 1000 }, FilterType.Flat, LevelMode.HL, FreeFieldMode.None, 0).Single().Level;
            Assert.True(max > 0);

            audiometer.Frequency = 1000;
            channel.Output = OutputTransducer.Left;
            channel.SignalType = SignalType.PureTone;
            audiometer.Start();
            // The requested level is 20 dB above the ceiling. The channel clips it to max and
            // sends max to the device as a float.
            channel.Level = max + 20;
            channel.ToneSwitch = true;

            var state = device.Channels[0];
            Assert.Equal(max, channel.Level);
            Assert.Equal((float)max, state.Level);
            Assert.Equal(1000, state.Frequency);
            // After Left is chosen the device channel holds output 2 and signal 1. After Stop the
            // output falls back to 1 and the tone switch is off.
            Assert.Equal(2, state.Output);
            Assert.Equal(1, state.Signal);
            Assert.True(state.ToneSwitch);
            Assert.True(channel.IsSoundOn);

            audiometer.Stop();
            Assert.False(state.ToneSwitch);
            Assert.Equal(1, state.Output);
        }

        [Fact]
        public void MeasurementLogic_RefusesASecondMeasurementWhileOneRuns()
        {
            hardware.Connect(device.Serial);
            var audiometer = hardware.GetInterface<IFactory<IAudiometer2>>().Resolve();
            audiometer.Start();

            // While the audiometer runs, starting any measurement throws
            // MeasurementRunningException. Once Stop is called, the same measurement starts
            // without error.
            Assert.Throws<MeasurementRunningException>(() => hardware.CreateMeasurement<IAttenuatorTest>().Start());

            audiometer.Stop();
            hardware.CreateMeasurement<IAttenuatorTest>().Start();
        }

        [Fact]
        public void CalibrationManager_ExportsImportsAndSaves()
        {
            // The max level is changed before connecting, so the calibration bytes the device
            // holds differ from the device's default.
            device.SetMaxLevel(1000, 85.5);
            hardware.Connect(device.Serial);
            var manager = hardware.GetInterface<ICalibrationManager>();

            byte[] exported = (byte[])device.Calibration.Clone();
            XmlDocument export = manager.Export(ImportExportOption.All);
            Assert.Equal("TeslaCalibration", export.DocumentElement.Name);
            // Export writes the calibration bytes as hex text in a CalibrationData element under a
            // TeslaCalibration root. Decoding that text must give back the copy taken just before.
            Assert.Equal(exported, Convert.FromHexString(export.DocumentElement["CalibrationData"].InnerText));

            // The device is changed to 70 after export, so the following Import must restore the
            // exported bytes to pass.
            device.SetMaxLevel(1000, 70);
            manager.Import(export.DocumentElement, ImportExportOption.All);
            Assert.Equal(exported, device.Calibration);

            manager.Save();
            // Save copies the current calibration into the device's saved calibration.
            Assert.Equal(device.Calibration, device.SavedCalibration);
            // An element whose name is not TeslaCalibration is refused with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => manager.Import(new XmlDocument().CreateElement("Other"), ImportExportOption.All));
        }

        [Fact]
        public void MicrophoneCalibrationAndAttenuatorTest_SendTheirSettings()
        {
            hardware.Connect(device.Serial);
            var microphone = hardware.CreateMeasurement<IMicrophoneCalibration>();
            double measured = double.NaN;
            microphone.MeasuredReferenceLevel += level => measured = level;

            microphone.Frequency = 1000;
            // A calibration level of 12.5 reaches the device as input offset 1250, a hundred times
            // the value. The mic gain is 20 while the measurement runs.
            microphone.CalibrationLevel = 12.5;
            microphone.Start();
            Assert.Equal(20f, device.MicGain);
            Assert.Equal(1250, device.MicInputOffset);
            // The noise report pairs frequencies with levels. The event delivers 34.5, the level
            // paired with 1000 Hz, which is also the frequency set above.
            device.ReportRoomNoise((63, 30), (125, 31), (250, 32), (500, 33), (1000, 34.5));
            Assert.Equal(34.5, measured);
            microphone.Stop();
            // Stopping puts the mic gain back to 40 and turns the microphone off.
            Assert.Equal(40f, device.MicGain);
            Assert.False(device.MicEnabled);

            var attenuatorTest = hardware.CreateMeasurement<IAttenuatorTest>();
            attenuatorTest.Start();
            // The attenuator test exposes a single output, and each setting on it goes straight to
            // channel 0 of the device.
            var output = attenuatorTest.Outputs.Single();
            output.Output = DirectOutputTransducer.Right;
            output.Frequency = 2000;
            output.AttenuatorLevel = 30;
            output.Pulse = true;
            var state = device.Channels[0];
            // Right shows as output 3, and Pulse = true shows as pulse parameter 2.
            Assert.Equal(3, state.Output);
            Assert.Equal(2000, state.Frequency);
            Assert.Equal(30f, state.TestAttenuation);
            Assert.Equal(2, state.PulseParameter);
        }

        [Fact]
        public void VersionAndSerialNumber_AreRead()
        {
            var versionInfo = hardware.GetInterface<IVersionInfo>();
            // Before connecting, no firmware version is known and it reads as null.
            Assert.Null(versionInfo.FirmwareVersion);

            hardware.Connect(device.Serial);
            Assert.Equal(new Version(2, 1, 0), versionInfo.HardwareVersion);
            Assert.Equal(new Version(5, 3, 7), versionInfo.FirmwareVersion);

            var serialNumber = hardware.GetInterface<IDeviceSerialNumber>();
            // The serial number set here is read back from the same interface.
            serialNumber.SetSerialNumber("TS-0042");
            Assert.Equal("TS-0042", serialNumber.SerialNumber);
        }
    }
}
