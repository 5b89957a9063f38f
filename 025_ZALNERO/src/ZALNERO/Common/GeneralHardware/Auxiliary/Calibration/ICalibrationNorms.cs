/*
 * Gives the minimum and the maximum norm for probe microphone gain, each as a double.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    public interface ICalibrationNorms
    {
        double GetProbeMicrophoneGainNormMin();

        double GetProbeMicrophoneGainNormMax();
    }
}
