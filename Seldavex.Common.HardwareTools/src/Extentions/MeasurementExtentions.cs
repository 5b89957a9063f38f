/*
 * Asks the measurement logic to make a measurement the active one, and throws when another
 * measurement is still running.
 */
using ZALNERO.Common.GeneralHardware;

namespace Seldavex.Common.HardwareTools.Extentions
{
    public static class MeasurementExtentions
    {
        public static void RequestStart(this IMeasurement measurement, IMeasurementLogic measurementLogic)
        {
            if (!measurementLogic.RequestStart(measurement))
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, measurement);
        }
    }
}
