/*
 * Holds the single test frequency shared by all channels. Setting it, or activation, notifies
 * subscribers first and then sends a frequency command to every channel mask.
 */
using System;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.CommonTools.CollectionTools;
using Seldavex.Common.HardwareTools.Handlers;
using ZALNERO.Common.CommunicationTools;
using Seldavex.Hardware.TeslaHardware.Communication;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class FrequencyHandler
    {
        private readonly CommunicationHelper communicationHelper;
        private readonly ushort[] allChannels;
        private int frequency;
        public Action<int> FrequencyChanged = _ => { };

        public FrequencyHandler(CommunicationHelper communicationHelper,
            ActiveState activeState,
            AllChannelsHandler allChannelsHandler)
        {
            this.communicationHelper = communicationHelper;
            allChannels = allChannelsHandler;
            // Resends the stored frequency whenever ActiveState reports activation, so subscribers
            // and channels receive it again on each start.
            activeState.Activated += () => UpdateFrequency((ushort)frequency);
        }

        public int Frequency
        {
            get => frequency;
            // The cast keeps the low 16 bits, so subscribers and the device receive the value
            // modulo 65536 while the field keeps the full int.
            set => UpdateFrequency((ushort)(frequency = value));
        }

        private void UpdateFrequency(ushort newFrequency)
        {
            // Subscribers run before the commands go out, so a channel may send a re-clipped level
            // before the device receives the new frequency.
            FrequencyChanged(newFrequency);

            allChannels.ForEach(mask =>
                communicationHelper.SendCommand(Command.SetFrequency, mask, newFrequency));
        }
    }
}
