/*
 * An EP measurement with stimulus and masking signals, an averaging method, pause and resume
 * calls, a maximum voltage, an ear side and a list of single points. Recorded data is delivered
 * through an event carrying an IResponse, a double and a RejectionReason.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
	using System;
    using System.Collections.Generic;

    public interface IEpMeasurement : IMeasurement
	{
		Signal				    Signal			{ get; set; }
		Signal                  MaskingSignal   { get; set; }
        AverageType             AverageMethod   { get; set; }

		void Pause	();
		void Resume	();

		MaxVoltage				MaxVoltage	{ get; set; }
		Ear						EarSide		{ get; set; }
        List<int>               SinglePoints { get; set; }

		/// <summary>Delivers EP recorded data.</summary>
		event Action<IResponse, double, RejectionReason> Data;
	}
}
