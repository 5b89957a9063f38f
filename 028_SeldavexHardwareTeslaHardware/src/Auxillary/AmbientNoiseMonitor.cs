/*
 * Monitors the noise in the test room through the device's microphone: Start enables the
 * microphone and receives the room monitor events, whose bands (frequency and level each) are
 * handed on as one level per band; Stop disables the microphone again.
 */
using System;
using System.Linq;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Extensions;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.SoundRoom;
using ZALNERO.Common.StandardCommunication;

namespace Seldavex.Hardware.TeslaHardware.Auxillary
{
    internal class AmbientNoiseMonitor : IAmbientNoiseMonitor
    {
        private readonly CommunicationHelper communicationHelper;

        public event Action<double[]> NewAmbientNoiseData = _ => { };

        public AmbientNoiseMonitor(CommunicationHelper communicationHelper)
        {
            this.communicationHelper = communicationHelper;
        }

        public void Start()
        {
            communicationHelper.SetEventReceiver(Event.SoundRoomMonitor, OnSoundRoomMonitor);
            communicationHelper.SendChannel1(Command.SetMicEnable, true);
        }

        public void Stop()
        {
            communicationHelper.SendChannel1(Command.SetMicEnable, false);
            communicationHelper.RemoveEventReceiver(Event.SoundRoomMonitor);
        }

        private void OnSoundRoomMonitor(Parameters parameters)
        {
            double[] levels = Enumerable.Range(0, parameters.ReadByte())
                .Select(_ =>
                {
                    parameters.ReadUInt16();
                    return (double)parameters.ReadSingle();
                })
                .ToArray();
            NewAmbientNoiseData(levels);
        }
    }
}
