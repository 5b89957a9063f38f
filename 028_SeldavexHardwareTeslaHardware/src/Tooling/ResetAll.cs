/*
 * Puts channel 1 back into a fixed idle state. The reset runs when a connection is established,
 * when the device is disconnecting, and when MeasurementLogic stops the active measurement.
 */
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.StandardCommunication;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Extensions;


namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class ResetAll
    {
        #region Private fields

        private readonly CommunicationHelper communicationHelper;

        #endregion

        public ResetAll(CommunicationHelper communicationHelper)
        {
            this.communicationHelper = communicationHelper;

            // The subscription happens in the constructor, so this object must exist before the
            // first connect, or that first reset is missed.
            communicationHelper.ConnectionEstablished += Reset;
            communicationHelper.Disconnecting += Reset;
        }

        internal void Reset()
        {
            communicationHelper.SendChannel1Bytes(Command.SetToneSwitch, 0);
            communicationHelper.SendChannel1Bytes(Command.SetToneSwitch, 3);
            // Output byte 1 is the value the converters use for no transducer, and signal byte 0
            // is their value for no signal.
            communicationHelper.SendChannel1(Command.SetOutput, (byte)1);
            communicationHelper.SendChannel1(Command.SetSignal, (byte)0);
            communicationHelper.SendChannel1(Command.SetOutputLevel, -10.0f);
            communicationHelper.SendChannel1(Command.SetFrequency, (ushort)1000);
            communicationHelper.SendChannel1(Command.SetMicEnable, false);
            communicationHelper.SendChannel1(Command.SetMicGain, 40f);
            communicationHelper.SendChannel1Bytes(Command.SetToneSwitchMode, 1, 1);
        }
    }
}
