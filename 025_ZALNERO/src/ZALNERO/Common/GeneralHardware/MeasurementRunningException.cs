/*
 * Thrown when a measurement is to start while another one still runs on the same hardware.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public class MeasurementRunningException : Exception
    {
        public MeasurementRunningException(string message) : base(message)
        {
        }

        public MeasurementRunningException(IMeasurement activeMeasurement, IMeasurement requestedMeasurement)
            : base($"{requestedMeasurement?.GetType().Name} cannot start while {activeMeasurement?.GetType().Name} is running.")
        {
        }
    }
}
