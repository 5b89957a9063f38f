using System;
using ZALNERO.Common.GeneralHardware.Common;
using ZALNERO.Common.GeneralHardware.Attributes;

namespace ZALNERO.Common.GeneralHardware.ASSR
{
    /// <summary>
    /// This is the ASSR specific impedance measurement.
    /// </summary>
    public interface IImpedanceMeasurement : IMeasurement
    {
        /// <summary>
        /// This event is fired for each seconds to update
        /// the GUI with new impedance level measurement.
        /// </summary>
        event NewImpedanceMeasurementDelegate NewImpedanceMeasurement;

        /// <summary>
        /// Sets the max acceptable electric level for impedance in k-Ohm.
        /// </summary>
        Double MaxAcceptableImpedanceLevel { set; }
    }

	/// <summary>
	/// This delegates is used for new impedance level events
	/// for each electrode. It is kOhm (1000 Ohm).
	/// </summary>
	/// <param name="a1">impedance level of active electrode 1.</param>
	/// <param name="r1">impedance level of reference electrode 1.</param>
 	/// <param name="a2">impedance level of active electrode 2.</param>
	/// <param name="r2">impedance level of reference electrode 2.</param>
	/// <param name="ground">impedance level of ground electrode.</param>
}
