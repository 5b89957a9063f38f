/*
 * Start/Stop test contracts for a microphone and a pure tone, each with channel and level
 * settings. The pure tone test also routes shoulder box outputs through a write-only switch.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// The values are not contiguous, so an integer outside the listed ones, such as 2, names no
  /// switch setting.
  /// </summary>
  public enum ShoulderBoxOutputSwitch
  {
    Ch1_Ipsi_Ch2_PropTone = 0,
    Ch1_Ipsi_Ch2_Right = 1,
    Ch1_Ipsi_Ch2_Off = 5,
    Ch1_ContraLeft_Ch2_PropTone = 8,
    Ch1_ContraLeft_Ch2_ContraRight = 9,
    Ch1_Off_Ch2_PropTone = 10,
    Ch1_Off_Ch2_ContraRight = 11,
    Ch1_ContraLeft_Ch2_Off = 13,
    Ch1_Off_Ch2_Off = 15,
  }

  #region interface IMicrophoneTest

  public interface IMicrophoneTest 
  {
    void Start();
    void Stop();

    /// <summary>
    /// IsRunning is a method here, not a property as in ICompliancePressureMonitor.
    /// </summary>
    bool IsRunning();

    //Microphone configuration
    int Channel { get; set; }
    int OutputDampning { get; set; }
    int InputGain { get; set; }
    int ExtendedRang { get; set; }
    int Minus20dbInputGain { get; set; }
    
    /// <summary>
    /// Write CmBit for MCU to OutPut
    /// </summary>
    int CmBit { set; }
  }

  #endregion interface IMicrophoneTest

  #region interface IPuretoneTest

  public interface IPuretoneTest 
  {
    void Start();
    void Stop();

    bool IsRunning();

    int Channel { get; set; }
    int Frequency { get; set; }
    int Dampning { get; set; }
    bool ExtendedRange { get; set; }

    ShoulderBoxOutputSwitch ShoulderBoxOutputSwitch { set; }
  }
  #endregion interface IPuretoneTest
}
