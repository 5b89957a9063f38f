namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This is the interface to be used when making tone measurements.
    /// </summary>
    public interface IMeasurementLegacyTone : IMeasurement
    {
        /// <summary>
        /// Fired when the conditions for the new measurement has been covered.
        /// </summary>
        event NewToneMeasurementDelegate NewMeasCond;

        /// <summary>
        /// This event to be fired if threshold was achieved or tolerence was exceeded
        /// </summary>
        event NewToneThressholdDelegate NewThresshold;
    }
}
