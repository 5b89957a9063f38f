/*
 * Example: plugs the simulated one-channel audiometer (stubs/UsbCdcDevices) into the stand-in USB bus,
 * creates the driver through TeslaHardwareFactory.CreateHardware(0xD001), connects, and plays a
 * 1000 Hz tone on the left output at a level above the standard's maximum, which the driver clips.
 */
using System;
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Hardware.TeslaHardware;
using UsbCdcDevices;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Auxiliary;

var device = new SimulatedTeslaAudiometer(Pids.Tesla1, 1001, 1, new Version(1, 0, 0), new Version(2, 3, 0));
UsbCdcBus.Plug(device);

var hardware = TeslaHardwareFactory.CreateHardware(Pids.Tesla1);
Console.WriteLine($"Detected: {string.Join(", ", hardware.DetectedHardware)}");
Console.WriteLine($"Connected to {hardware.ProductName}: {hardware.Connect(1001)}");
Console.WriteLine($"Firmware: {hardware.GetInterface<IVersionInfo>().FirmwareVersion}");

var audiometer = hardware.GetInterface<IFactory<IAudiometer2>>().Resolve();
audiometer.Frequency = 1000;
audiometer.Channel1.Output = OutputTransducer.Left;
audiometer.Channel1.SignalType = SignalType.PureTone;
audiometer.Start();
audiometer.Channel1.Level = 150;
audiometer.Channel1.ToneSwitch = true;
var channel = device.Channels[0];
Console.WriteLine($"Requested 150 dB, maximum {audiometer.Channel1.MaxLevel} dB; device plays {channel.Frequency} Hz at {channel.Level} dB, tone {(channel.ToneSwitch ? "on" : "off")}");

audiometer.Stop();
hardware.Disconnect();
UsbCdcBus.Unplug(device);
