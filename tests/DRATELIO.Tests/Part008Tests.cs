/*
 * Exercises the DD65 driver against a simulated audiometer on a simulated USB CDC bus. A device is
 * plugged with maximum levels for two frequencies, and the factory lists it and connects to it by
 * serial. Each channel call is then checked against the state of the simulated hardware. The
 * second test pulls the device out mid-session and expects a disconnect event and a channel that
 * refuses commands.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dratelio.Platform.DD65.Class;
using Dratelio.Platform.DD65.Enums;
using UsbCdcDevices;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part008Tests
    {
        /// <summary>
        /// The maximum levels are set per frequency, 80 at 1000 Hz and 60 at 4000 Hz, and the
        /// channel checks below rely on them. The device stays on the bus until the caller unplugs
        /// it.
        /// </summary>
        private static SimulatedTeslaAudiometer PlugDevice(long serial)
        {
            var device = new SimulatedTeslaAudiometer(0xD001, serial, 1, new Version(1, 2, 0), new Version(3, 4, 5));
            device.SetMaxLevel(1000, 80);
            device.SetMaxLevel(4000, 60);
            UsbCdcBus.Plug(device);
            return device;
        }

        [Fact]
        public async Task DD65_ConnectsSetsFrequencyAndLevelPresentsToneAndReportsPatientButton()
        {
            var device = PlugDevice(80001);
            try
            {
                var factory = new DD65Factory();
                Assert.Contains(80001L, factory.GetConnectedDevicesIds());
                // An unknown serial gives null rather than an exception.
                Assert.Null(factory.ConnectToDevice(80999));

                using (var dd65 = factory.ConnectToDevice(80001))
                {
                    Assert.Equal(ConnectionState.Connected, dd65.ConnectionState);
                    var channel = dd65.Channels.Single();

                    // A level of 85 is above the 80 cap at 1000 Hz, and 1500 Hz has no cap at all,
                    // so both are refused. A level of 60 at 4000 Hz equals its cap and is
                    // accepted, so the cap is inclusive.
                    Assert.False(await channel.SetFrequencyAndOutputLevelAsync(1000, 85));
                    Assert.False(await channel.SetFrequencyAndOutputLevelAsync(1500, 10));
                    Assert.True(await channel.SetFrequencyAndOutputLevelAsync(4000, 60));
                    Assert.True(await channel.SetFrequencyAndOutputLevelAsync(1000, 70));
                    Assert.Equal(1000, device.Channels[0].Frequency);
                    Assert.Equal(70f, channel.GetOutputLevel());

                    Assert.True(await channel.SetToneSwitchTypeAsync(ToneSwitchType.Pulse));
                    Assert.True(await channel.PresentToneAsync(true, false));
                    Assert.True(device.Channels[0].ToneSwitch);
                    Assert.Equal(2, device.Channels[0].ToneSwitchMode);

                    bool? pressed = null;
                    // The handler is attached before the button is pressed, and the result is read
                    // straight afterwards. So the event is expected to be raised inside
                    // PressPatientButton.
                    dd65.PatientButtonPressedChanged += (sender, isPressed) => pressed = isPressed;
                    device.PressPatientButton(true);
                    Assert.True(pressed);
                }
                // Disposing the connection closes the simulated port.
                Assert.False(device.IsOpen);
            }
            finally
            {
                // Unplugging in finally takes the device off the shared bus even when an assertion
                // fails.
                UsbCdcBus.Unplug(device);
            }
        }

        [Fact]
        public async Task DD65_UnpluggedDeviceFallsBackToNullChannel()
        {
            var device = PlugDevice(80002);
            using (var dd65 = new DD65Factory().ConnectToDevice(80002))
            {
                ConnectionState? reported = null;
                dd65.ConnectedChanged += (sender, e) => reported = e.ConnectionState;

                UsbCdcBus.Unplug(device);

                // This is checked straight after Unplug with no wait, so ConnectedChanged is
                // expected to be raised before Unplug returns.
                Assert.Equal(ConnectionState.Disconnected, reported);
                Assert.IsType<NullChannel>(dd65.Channels.Single());
                // The replacement channel refuses commands, even a level well under any cap.
                Assert.False(await dd65.Channels[0].SetFrequencyAndOutputLevelAsync(1000, 10));
            }
        }
    }
}
