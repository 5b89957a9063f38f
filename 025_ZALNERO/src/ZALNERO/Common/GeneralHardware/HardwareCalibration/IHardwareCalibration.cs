/*
 * Gathers the stored calibration: the DAC offset, input and output attenuator calibrations, the
 * monitor and talk-back attenuators, and offset/gain pairs for battery voltage and current.
 */
using System.Collections.Generic;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IHardwareCalibration
    {
        short DacOffset { get; }

        IList<IAttenuatorCalibration> InputAttenuators { get; }
        IList<IAttenuatorCalibration> OutputAttenuators { get; }
        IAttenuatorCalibration MonitorAttenuator { get; }
        IAttenuatorCalibration TalkbackAttenuator { get; }

        short BatteryVoltageOffset { get; set; }
        float BatteryVoltageGain { get; set; }

        short BatteryCurrentOffset { get; set; }
        float BatteryCurrentGain { get; set; }

        /// <summary>
        /// Returns the limits looked up by name as a double array.
        /// </summary>
        double[] GetLimits(string name);
    }
}
