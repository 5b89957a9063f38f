/*
 * Exposes the device as a one-channel audiometer. It creates channel 0, uses one patient response
 * object for both ears, forwards Frequency to the shared FrequencyHandler, and returns null for
 * every monitor, talk and player feature. Start asks the measurement logic for permission and then
 * marks the shared ActiveState active; the channel, frequency handler and patient response
 * subscribe to that state. Stop stops the channel directly before clearing the state. Pause and
 * Resume only toggle a flag and send nothing to the device.
 */
using Seldavex.Common.HardwareTools.Models;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using System;
using System.Collections.Generic;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class OneChannelAudiometer2 : IAudiometer2
    {
        private readonly IMeasurementLogic measurementLogic;
        private readonly ActiveState activeState;
        private readonly Channel channel;
        private readonly FrequencyHandler frequencyHandler;
        private readonly InterfaceProvider interfaceProvider = new InterfaceProvider();

        public OneChannelAudiometer2(IMeasurementLogic measurementLogic,
            ChannelFactory channelFactory,
            SinglePatientResponse patientResponse,
            ActiveState activeState,
            FrequencyHandler frequencyHandler)
        {
            this.measurementLogic = measurementLogic;
            this.activeState = activeState;
            this.frequencyHandler = frequencyHandler;
            // Index 0 gives channel mask 0x0001.
            channel = channelFactory.Create(0);
            // One button serves both ears, so both properties return the same object.
            RightPatientResponse = LeftPatientResponse = patientResponse;
        }

        public int MeasurementId => 65538;
        public Type GetInterfaceType { get; } = typeof(IAudiometer2);

        public bool GetFeatureSupported(string name) { return false; }

        public bool Running { get; private set; }

        public void Start()
        {
            // Throws with the currently active measurement when the logic refuses, leaving Running
            // and ActiveState unchanged.
            if (!measurementLogic.RequestStart(this))
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
            Running = true;
            // Clears any pause left from an earlier run before activation.
            Resume();
            activeState.IsActive = Running;
        }

        public void Stop()
        {
            // A second Stop, or a Stop without a Start, does nothing.
            if (!Running) return;
            channel.Stop();
            Running = false;
            activeState.IsActive = false;
        }

        public IChannel Channel1 => channel;

        public IChannel Channel2 => null;

        public event EndMeasurementDelegate EndMeasurement = _ => { };

        public int Frequency
        {
            get => frequencyHandler.Frequency;
            set => frequencyHandler.Frequency = value;
        }

        public IEnumerable<FilterType> FilterPriority { get; set; }

        public LevelMode LevelMode { get; set; }

        public FreeFieldMode FreeFieldMode { get; set; }

        public IInputAdjust InputAdjust => null;

        public IMonitor2 Monitor1 => null;

        public IMonitor2 Monitor2 => null;

        public IMonitorOutput MonitorOutput => null;

        public IMonitorOutput AssistantMonitorOutput => null;

        public ITalkBack TalkBack => null;

        public ITalkForward TalkForward => null;

        public ITalkForwardIntercom TalkForwardIntercom => null;

        public IWavePlayer WavePlayer => null;

        public ISinglePatientResponse LeftPatientResponse { get; }

        public ISinglePatientResponse RightPatientResponse { get; }

        public void Pause()
        {
            if (IsPaused) return;
            IsPaused = true;
        }

        public void Resume()
        {
            if (!IsPaused) return;
            IsPaused = false;
        }

        public bool IsPaused { get; private set; }

        public T GetInterface<T>()
        {
            return interfaceProvider.GetInterface<T>();
        }
    }
}
