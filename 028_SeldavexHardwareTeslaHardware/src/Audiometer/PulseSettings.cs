/*
 * Holds the pulse timing and presentation settings for tone output and pushes timing changes to
 * the device. Setting the on or off time sends a SetPulseOnOffTime command carrying both times to
 * every channel mask, then notifies the tone-switch-mode handler. Setting the presentation or the
 * pulse type only notifies. The random off-time, AM level, delay and count properties are only
 * stored here.
 */
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Common.HardwareTools.Handlers;
using System;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class PulseSettings : IPulseSettings
    {
        private readonly CommunicationHelper communicationHelper;
        private readonly UpdateToneSwitchModeHandler updateToneSwitchModeHandler;
        /// <summary>
        /// Channel masks taken from the injected AllChannelsHandler through its conversion to
        /// ushort[]. In the one-channel factory this is just 0x01.
        /// </summary>
        private readonly ushort[] allChannels;

        private PulsePresentation pulsePresentation;
        private PulseType pulseType;
        /// <summary>
        /// Both times start at 225 and are always sent to the device together, so a change to one
        /// resends the other unchanged.
        /// </summary>
        private ushort onTime = 225;
        private ushort offTime = 225;

        public PulseSettings(CommunicationHelper communicationHelper, UpdateToneSwitchModeHandler updateToneSwitchModeHandler, AllChannelsHandler allChannelsHandler)
        {
            this.communicationHelper = communicationHelper;
            this.updateToneSwitchModeHandler = updateToneSwitchModeHandler;
            allChannels = allChannelsHandler;
        }

        #region IPulseSettings

        public PulsePresentation PulsePresentation
        {
            get => pulsePresentation;
            set
            {
                pulsePresentation = value;
                updateToneSwitchModeHandler.Notify();
            }
        }

        public PulseType PulseType
        {
            get => pulseType;
            set
            {
                pulseType = value;
                updateToneSwitchModeHandler.Notify();
            }
        }

        public int OnTime
        {
            get => onTime;
            set
            {
                // Assigning the current value sends nothing and raises no notification.
                if (onTime == value)
                {
                    return;
                }

                // The cast keeps only the low 16 bits. For example, 70000 is stored as 4464 and -1
                // as 65535, and that stored value is what gets sent.
                onTime = (ushort)value;
                // The device command goes out before the handler is notified, so anything reacting
                // to the notification runs after the new times were sent.
                UpdateOnOffTimes();
                updateToneSwitchModeHandler.Notify();
            }
        }

        public int OffTime
        {
            get => offTime;
            set
            {
                if (offTime == value)
                {
                    return;
                }

                offTime = (ushort)value;
                UpdateOnOffTimes();
                updateToneSwitchModeHandler.Notify();
            }
        }

        public int MinRandomOffTime { get; set; }

        public int MaxRandomOffTime { get; set; }

        public double AmPulseLevel { get; set; }

        public bool AmPulseOn
        {
            // Always reads false. Setting true throws, while setting false is accepted and does
            // nothing.
            get { return false; }
            set { if (value) throw new NotSupportedException("AM pulse is not supported"); }
        }

        public int PulseDelayTime { get; set; }

        public int PulseCount { get; set; }

        #endregion

        private void UpdateOnOffTimes()
        {
            // Sends one command per channel mask, with the mask followed by the on time and then
            // the off time.
            allChannels.ForEach(
                (ushort mask) => communicationHelper.SendCommand(Command.SetPulseOnOffTime, mask, onTime, offTime));
        }
    }
}
