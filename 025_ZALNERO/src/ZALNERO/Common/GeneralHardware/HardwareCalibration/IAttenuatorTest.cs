/*
 * Lists the signals an attenuator test can generate and defines the test itself: input and output
 * attenuator arrays, the supported transducers and signals, monitor, assistant monitor and
 * talk-back settings, and FFT results raised as a jagged-array event from HitRem.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HitRem;
using System.Collections.Generic;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public enum TestSignal
    {
        Off = 0,
        Tone = 1,
        Warble = 2,
        NBN = 3,
        WN = 4,
        SN = 5,

        /// <summary>
        /// Input1 to Input8 have no explicit values, so they continue from SN = 5: Input1 is 6 and
        /// Input8 is 13, then TalkForward is 14, CD1 15 and CD2 16. Inserting a member here shifts
        /// every later value.
        /// </summary>
        Input1,     // test input # 1
        Input2,     // test input # 2
        Input3,     // test input # 3
        Input4,     // test input # 4
        Input5,     // test input # 5
        Input6,     // test input # 6
        Input7,     // test input # 7
        Input8,     // test input # 8

        TalkForward,
        CD1,
        CD2,

        // Names used by the audiometer core and the device drivers.
        ModulatedTone = 17,
        Speech = 18,
        TalkBack = 19,
        MicrophoneInput1 = Input1,
        MicrophoneInput2 = Input2,
        MicrophoneInput3 = Input3,
        MicrophoneInput4 = Input4,
        MicrophoneInput5 = Input5,
        MicrophoneInput6 = Input6,
        MicrophoneInput7 = Input7,
        Narrow = NBN,
        Narrowband = NBN,
        Noise = WN,
        Pur = Tone,
        PureTone = Tone,
        WarbledTone = Warble,
        WhiteNoise = WN,
        Wide = WN,
    }

    public interface IAttenuatorTest : IMeasurement
    {
        IEnumerable<TestSignal> SupportedSignals { [RemoteConstant] get; }

        DirectInputTransducer[] SupportedInputs { [RemoteConstant] get; }

        DirectOutputTransducer[] SupportedOutputs { [RemoteConstant] get; }

        IInputAttenuator[] Inputs { [RemoteConstant] get; }

        IOutputAttenuator[] Outputs { [RemoteConstant] get; }

        double MonitorLevel { get; set; }
        double TalkBackLevel { get; set; }

        IMonitorOutput MonitorOutput { [RemoteConstant] get; }

        IMonitorOutput AssistantMonitorOutput { [RemoteConstant] get; }

        double FftFrequencyStep { [RemoteConstant] get; }

        int FftPoints { [RemoteConstant] get; }

        bool FftActive { get; }

        event FftMultiInputsMeasurementDelegate NewFft;
    }
}
