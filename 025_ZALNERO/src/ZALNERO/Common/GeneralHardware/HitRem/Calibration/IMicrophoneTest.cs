/*
 * Tests one transducer from SupportedTransducers with optional gain and reports each measured
 * value through a plain Action.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IMicrophoneTest : IMeasurement
    {
        InputTransducer InputTransducer { get; set; }
        InputTransducer[] SupportedTransducers { get; }
        bool? IsGainOn { get; set; }

        event Action<double> MeasuredValue;
    }
}
