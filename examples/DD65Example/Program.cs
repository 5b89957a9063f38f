/*
 * Example: plugs the simulated one-channel audiometer (stubs/UsbCdcDevices) into the stand-in USB bus,
 * opens it through 008's DD65Factory, sets frequency and level on its channel, presents a tone and
 * prints what the device holds and what the patient button reports.
 */
using System;
using System.Linq;
using Dratelio.Platform.DD65.Class;
using UsbCdcDevices;

var device = new SimulatedTeslaAudiometer(0xD001, 4711, 1, new Version(1, 0, 0), new Version(2, 0, 0));
device.SetMaxLevel(1000, 90);
UsbCdcBus.Plug(device);

var factory = new DD65Factory();
Console.WriteLine($"Devices: {string.Join(", ", factory.GetConnectedDevicesIds())}");

using (var dd65 = factory.ConnectToDevice(4711))
{
    var channel = dd65.Channels.First();
    dd65.PatientButtonPressedChanged += (sender, pressed) => Console.WriteLine($"Patient button pressed: {pressed}");

    Console.WriteLine($"1000 Hz at 100 dB accepted: {channel.SetFrequencyAndOutputLevelAsync(1000, 100).Result}");
    Console.WriteLine($"1000 Hz at 40 dB accepted: {channel.SetFrequencyAndOutputLevelAsync(1000, 40).Result}");
    Console.WriteLine($"Tone on: {channel.PresentToneAsync(true).Result}");
    Console.WriteLine($"Device: {device.Channels[0].Frequency} Hz, {device.Channels[0].Level} dB, tone {(device.Channels[0].ToneSwitch ? "on" : "off")}");

    device.PressPatientButton(true);
    channel.PresentToneAsync(false).Wait();
}
UsbCdcBus.Unplug(device);
