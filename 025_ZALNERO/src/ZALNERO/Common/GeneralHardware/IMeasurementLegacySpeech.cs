namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This interface is used to make new speech SRT measurement.
    /// </summary>
    public interface IMeasurementLegacySpeech : IMeasurement
    {
        /// <summary>
        /// Fired when the conditions for the new measurement has been covered.
        /// </summary>
        event NewSpeechMeasurementConditionDelegate NewMeasCond;

        /// <summary>
        /// This event to be fired if threshold was achieved or tolerence was exceeded
        /// </summary>
        event NewSpeechThressholdDelegate NewThresshold;
    }
}
