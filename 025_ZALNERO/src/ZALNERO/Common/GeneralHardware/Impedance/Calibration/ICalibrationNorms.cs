/*
 * Per-frequency minimum and maximum norms for probe speaker calibration and probe microphone gain.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public interface ICalibrationNorms
  {
    double GetProbeSpeakerCalibrationNormMin(int frequency);
    double GetProbeSpeakerCalibrationNormMax(int frequency);

    double GetProbeMicrophoneGainNormMin(int frequency);
    double GetProbeMicrophoneGainNormMax(int frequency);
  }
}
