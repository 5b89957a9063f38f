/*
 * Measurement type ids built on MeasurementGroup.ABR. The plain measurement is 0x50000, and the
 * calibration variants add bit 30 plus 1 or 2; for example, TransducerCalibration = 0x40050001.
 */
namespace ZALNERO.Common.GeneralHardware.Abris
{
    /// <summary>
    /// Types of measurement, that Abris measurement has.
    /// </summary>
    public enum MeasurementType
    {
        Abris = (int)MeasurementGroup.ABR,

        /// <summary>
        /// Session is a transducer calibration
        /// </summary>
        TransducerCalibration = (int)(MeasurementGroup.Calibration | MeasurementGroup.ABR) + 1,

        /// <summary>
        /// Session is an impedance measurement.
        /// </summary>
        ImpedanceCheck = (int)(MeasurementGroup.Calibration | MeasurementGroup.ABR) + 2,
    }
}
