/*
 * Raised when a measurement cannot start or act because another measurement holds the hardware.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public class MeasurementRunningException : Exception
    {
        public MeasurementRunningException(string message) : base(message)
        {
        }

        public MeasurementRunningException(IMeasurement activeMeasurement, IMeasurement measurement)
            : base(string.Format("{0} cannot start while {1} is running.", Describe(measurement), Describe(activeMeasurement)))
        {
        }

        private static string Describe(IMeasurement measurement)
        {
            return measurement == null ? "No measurement" : measurement.GetInterfaceType.Name;
        }
    }
}
