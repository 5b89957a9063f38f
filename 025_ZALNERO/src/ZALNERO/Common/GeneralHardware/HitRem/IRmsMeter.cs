/*
 * Measures RMS on a list of transducers and delivers an array of values with each event.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IRmsMeter
    {
        IList<InputTransducer> MeasuringTransducers { get; set; }

        event RmsMeterMeasurementDelegate RmsMeterMeasurement;
    }
}
