/*
 * Holds one attenuator's offset, gain and THD calibration values, each with a read-only collection
 * of limits.
 */
using System.Collections.Generic;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IAttenuatorCalibration
    {
        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }

        IEnumerable<short> OffsetLimits { get; }
        IEnumerable<float> GainLimits { get; }
        IEnumerable<short> ThdLimits { get; }
    }
}
