/*
 * Free-field adjustment of an output transducer over chosen frequencies, reporting two values for
 * each signal and frequency.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IFreeFieldAdjustmentMeasurement : IMeasurement
    {
        OutputTransducer OutputTransducer { get; set; }
        IEnumerable<int> MeasureFrequencies { get; set; }
        /// <summary>
        /// The qualification is needed because a plain SignalType would resolve to
        /// HitRem.SignalType. The setter-only function supplies the damping for each signal and
        /// frequency.
        /// </summary>
        Func<Audiometer.SignalType, int, double> FindMeasurementDamping { set; }

        event Action<Audiometer.SignalType, int, double, double> NewMeasurement;
    }
}
