/*
 * Calibrates the probe speaker in a coupler at a chosen frequency and level. It reports microphone
 * gain through ProbeMichrophoneResult, and reports out-of-range gain or calibration values as an
 * ErrorRange with a limit.
 */
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum Coupler
  {
    Coupler2Cc=0,  // Currently only 2cc
    Coupler711      // Probably never used
  }

  public delegate void ProbeMichrophoneResultDelegate(float gain);
  /// <summary>
  /// Has the same signature as CalibrationValueRangeChangedDelegate but is a separate type. One
  /// handler method can serve both events, but delegate instances cannot be swapped between them.
  /// </summary>
  public delegate void ProbeMichrophoneGainOutOfRangeDelegate(ErrorRange errorRange, double limit);
  public interface IProbeSpeakerCalibration : IMeasurement
  {
    #region Properties

    /// <summary>
    /// Always 2cc
    /// </summary>
    Coupler Coupler { get; set; }

    /// <summary>
    /// 200,226,500,1000, 1026
    /// </summary>
    int Frequency { get; set; }

    /// <summary>
    /// dB SPL the level the client probe shall do calibration at.
    /// </summary>
    double CalibrationLevel { get; set; }

   

    /// <summary>
    /// After the measument when calibrating the probe KN100, 226hz at 75 dB , used for compliance calulation
    /// </summary>
    double CalibrationValue { get; set; }

    /// <summary>
    /// Used during DEBUG to get verification of the calibration actually calculated (or to calculate it manually on a filemeantioned)
    /// </summary>
    void CalculateGain();

    #region Events

    event ProbeMichrophoneResultDelegate ProbeMichrophoneResult;
    event ProbeMichrophoneGainOutOfRangeDelegate ProbeMichrophoneGainOutOfRange;

    event CalibrationValueRangeChangedDelegate CalibrationValueRangeChanged;
   
    #endregion Events

    void UpdateConfiguration();

    #endregion Properties
  }
}
