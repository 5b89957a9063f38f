/*
 * Example: the device manager (009) with a simulated MA 28 (stubs/Dratelio.Platform.Mars) holding a
 * measurement on its monitor patient. The MA 28 is plugged into the simulated USB bus
 * (stubs/DRATELIO.Communication) once without and once with its PC-connection licence; when it is
 * connected, the manager downloads the measurement and prints the converted tone audiometry.
 */
using System;
using System.Linq;
using System.Threading;
using Dratelio.Platform.Mars.Class;
using Dratelio.Platform.Mars.Devices;
using Dratelio.Platform.Mars.Enum;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement;
using DRATELIO.ViewModelsLib.Class;

var unit = new SimulatedMarsUnit { Settings = new Ma28Settings { DisplayMode = DisplayMode.Table } };
var session = new Session { Date = DateTime.Now, FirmwareVersion = "1.0" };
foreach (var (frequency, level) in new[] { (500, 20), (1000, 25), (2000, 40), (4000, 55) })
    session.Thresholds.Add(new ThresholdPoint { Ear = Ear.Right, Conduction = Conduction.Air, Frequency = frequency, Level = level, IsResponse = true });
unit.Patients.Add(new Patient { IsMonitor = true, Sessions = { session } });
SimulatedMarsUnit.Attach(4121, unit);

using var manager = new SingleDeviceManager(new[] { DeviceEnum.ASP });
var linked = new AutoResetEvent(false);
var received = new ManualResetEventSlim();
manager.Subscribe<DeviceConnectionStatusChangedEventArgs>((sender, e) => linked.Set());
manager.Subscribe<DeviceTestDataReceivedEventArgs>((sender, e) =>
{
    foreach (var tone in e.TestData.Get<IAudiometryMeasurements>().ToneAudiometries)
        Console.WriteLine($"{e.Device} {tone.EarSide} {tone.ConductionTypes} ({tone.DisplayType}): " +
            string.Join(", ", tone.Thresholds.Select(t => $"{t.Frequency} Hz {t.Intensity} dB")));
    received.Set();
});

var device = manager.GetDevice(DeviceEnum.ASP);
device.Activate();
foreach (var licensed in new[] { false, true })
{
    unit.Informations.IsPcConnectionLicensed = licensed;
    UsbBus.Plug(0x0EEA, 4121, "28-0001");
    linked.WaitOne(5000);
    Console.WriteLine($"PC connection licensed: {licensed}, connected: {device.IsConnected}");
    if (device.IsConnected)
    {
        device.RequestMeasurements();
        received.Wait(5000);
    }
    UsbBus.Unplug(4121, "28-0001");
    linked.WaitOne(5000);
}
