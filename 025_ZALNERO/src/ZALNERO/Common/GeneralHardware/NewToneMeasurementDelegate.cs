using System;
namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// Delegate used to handle new tone measurements.
	/// </summary>
	/// <param name="side">Ear side of the measurement.</param>
	public delegate void NewToneMeasurementDelegate(HWEarSide side, HWConductionTypes conduction, HWSubMeasurementTypes measurementtype, HWInputTypes signalCh1, HWInputTypes signalCh2, HWPulseType presentation);
}
