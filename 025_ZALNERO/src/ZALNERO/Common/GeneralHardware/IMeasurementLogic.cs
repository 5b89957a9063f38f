/*
 * Start requests for measurements or monitor activities return a bool, and ActiveMeasurement
 * exposes the current measurement.
 */
namespace ZALNERO.Common.GeneralHardware
{
	public interface IMeasurementLogic
    {
        bool RequestStart(IMeasurement measurement);

        bool RequestStart(IMonitorActivity monitorActivity);

        void StopMeasurement(IMeasurement measurement);

        IMeasurement ActiveMeasurement { get; }
    }
}
