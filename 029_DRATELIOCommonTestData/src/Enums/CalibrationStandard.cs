namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Identifier for calibration standards, which can be used for the device instance. There are standards characterized by its corresponding organization, code(IEC and ANSI), or the measurement environment and processes (Sweden, Norway, Japan).
    /// </summary>
    public enum CalibrationStandard
    {
        None,

        /// <summary>
        /// International Electrotechnical Commission (IEC) standards. Prevailing standards worldwide.
        /// </summary>
        IEC,

        /// <summary>
        /// American National Standards Institute (ANSI) standards.
        /// </summary>
        ANSI,

        /// <summary>
        /// Swedish calibration standard.
        /// </summary>
        Sweden,

        /// <summary>
        /// Norwegian calibration standard.
        /// </summary>
        Norway,

        /// <summary>
        /// Japanese calibration standard.
        /// </summary>
        Japan,

        // Names used by other parts.
        Din6,

        // Other names of the members above.
        Ansi3 = ANSI
    }
}
