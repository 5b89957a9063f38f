/*
 * A measurement that selects one of ChannelCount output channels and a level, and exposes offset,
 * gain and THD together with their limit collections.
 */
using System.Collections.Generic;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IOutputCalibration : IMeasurement
    {
        int ChannelCount { get; }

        int Channel { get; set; }
        int Level { get; set; }

        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }

        IEnumerable<short> OffsetLimits { get; }
        IEnumerable<float> GainLimits { get; }
        IEnumerable<short> ThdLimits { get; }
    }
}
