namespace DRATELIO.Common.TestData.Enums
{
    public enum ReflexPulseType
    {
        Undefined = -1,

        /// <summary>
        /// Continuous activation of the reflex stimulus.
        /// </summary>
        Continuous,

        /// <summary>
        /// Pulsed signal.
        /// </summary>
        Pulsed,

        // Names used by other parts.
        LowPressure,
        HighPressure,
        Normal,
        Chirp,

        // Other names of the members above.
        None = Undefined
    }
}
