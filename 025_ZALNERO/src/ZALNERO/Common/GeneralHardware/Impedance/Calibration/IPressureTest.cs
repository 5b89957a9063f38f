/*
 * Pressure test with a desired pressure and a pump speed. Readings arrive as doubles through
 * NewMeasurement, while CurrentPressure is read as an int.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
	public interface IPressureTest : IMeasurement
	{
		event Action<double> NewMeasurement;
		TympPumpSpeed PumpSpeed { get; set; }
		double DesiredPressure { get; set; }
    int CurrentPressure { get; }
    bool UseExpansionChamber { get; set; }
    /// <summary>
    /// For MultiReflexMeasurement for test measurement to be same like it is in device, not used in speech room calibrations.
    /// </summary>
    void Ventilate();

  }
}
