/*
 * The audiometer part of the device: one channel (tone switch, pulse and filter) per output, the
 * analog inputs with their damping, the monitors and monitor outputs, talk-back, VU meters and the
 * patient response buttons, and what outputs, transducer types and filters the device supports.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IAudiometerControl
    {
        IAudiometerChannel this[int index] { get; }

        int NumberOfAudiometerChannels { get; }

        IAudiometerInput[] AnalogInputs { get; }

        /// <summary>
        /// Null when the device has no such monitor.
        /// </summary>
        IMonitorControl Monitor1 { get; }

        IMonitorControl Monitor2 { get; }

        /// <summary>
        /// The main monitor output first, then the assistant one; an entry is null when missing.
        /// </summary>
        IMonitorOutputControl[] MonitorOutputs { get; }

        IMonitorOutputControl AssistantMonitorOutput { get; }

        ITalkBackControl TalkBack { get; }

        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        IEnumerable<TransducerType> SupportedTypes { get; }

        int CountSupportedFreeField(TransducerType transducerType);

        bool GetSupportsFilter(TransducerType transducerType, SignalType signalType, FilterType filterType);

        IVuMeter NewVuMeter();

        /// <summary>
        /// Switches the tone of all given channels at the same instant.
        /// </summary>
        void SetSynchronousToneSwitch(bool toneSwitch, params int[] indexes);

        /// <summary>
        /// Raised with the new damping and the index of the analog input.
        /// </summary>
        event Action<double, int> InputDampningChanged;

        event PatientResponseDelegate OnPatientResponse;
    }
}
