/*
 * The device's input channels, what each is connected to, and what inputs and signals it offers.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;

namespace ZALNERO.Common.HardwareControl.Hardware
{
    public interface IInputControl
    {
        IInput this[int index] { get; }

        int NumberOfInputChannels { get; }

        /// <summary>
        /// The physical input of each channel, in channel order.
        /// </summary>
        IEnumerable<DirectInputTransducer> Inputs { get; }

        IEnumerable<MicrophoneInput> SupportedInputs { get; }

        IEnumerable<SignalType> SupportedSignals { get; }

        /// <summary>
        /// The voltage in mV that an input calibration feeds in.
        /// </summary>
        int GetHardwareInputCalibrationVoltage();
    }
}
