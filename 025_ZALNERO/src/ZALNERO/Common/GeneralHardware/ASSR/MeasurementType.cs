namespace ZALNERO.Common.GeneralHardware.ASSR
{
    /// <summary>
    /// Types of measurement, that ASSR session has.
    /// </summary>
    public enum MeasurementType
    {
        /// <summary>
        /// Session is a ASSR measurement.
        /// </summary>
        ASSR = (int)MeasurementGroup.ABR + 0x1,

        ///<summary>
        /// Session is a transducer calibration
        /// </summary>
        TransducerCalibration = (int)(MeasurementGroup.Calibration | MeasurementGroup.ABR) + 2,

        /// <summary>
        /// Session is an impedance measurement.
        /// </summary>
        ImpedanceCheck = (int)(MeasurementGroup.Calibration | MeasurementGroup.ABR) + 3,
    }
}
