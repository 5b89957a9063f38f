using System;
namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// Delegate used to handle new speech measurement conditions.
	/// </summary>
	/// <param name="side">Ear side of the measurement.</param>
	public delegate void NewSpeechMeasurementConditionDelegate(HWEarSide side, HWTHCondidtion condition, HWConductionTypes conduction, HWSpeechMeasurementTypes speechMeasurement, HWSubMeasurementTypes measurementsubtype, HWInputTypes signalCh1, HWInputTypes signalCh2);
}
