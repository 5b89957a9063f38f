/*
 * Sets up and drives an automatic tympanogram. Properties fix the probe tone, the pressure limits,
 * pump speed and start behaviour, and Halt, Pause and Resume control the run. NewMeasurement
 * streams pressure, impedance and phase; PressureMeasurement pairs actual with target pressure;
 * EarVolumeMeasurement gives a volume with a validity flag; and TympResult delivers the peak and
 * gradient figures. StartPressure and StopPressure are both described only as range limits, so
 * neither has to be the smaller one. The manual tympanometry contract reuses
 * NewTympMeasurementDelegate, TympResultDelegate and TympPressureDelegate.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// General Tympanometer interface
  /// </summary>
  public interface ITympMeasurement : IMeasurement
  {
    /// <summary>
    /// Normal, reverted, or EFT nonperforated
    /// </summary>
    TympType TympType { get; set; }

    /// <summary>
    /// Level of the manometric tone in dB SPL
    /// </summary>
    double StimulusLevel { get; set; }

    /// <summary>
    /// Frequency of the manometric tone in Hz (220, 226, 600 or 1000)
    /// </summary>
    int ProbeFrequency { get; set; }

    /// <summary>
    /// One of the pressure range limits in daPa
    /// </summary>
    double StartPressure { get; set; }

    /// <summary>
    /// One of the pressure range limits in daPa
    /// </summary>
    double StopPressure { get; set; }

    /// <summary>
    /// Set pump speed for the measurement and also the speed used by the pressure control
    /// during VolumeTest.
    /// </summary>
    TympPumpSpeed PumpSpeed { get; set; }

    /// <summary>
    /// Only active when pumpspeed is set to custom.
    /// </summary>
    int PumpSpeedValue { get; set; }

    /// <summary>
    /// resulution 0.1 daPa
    /// </summary>
    double Resolution { get; set; }

    /// <summary>
    /// Start acquisition after probe is going into the ear
    /// </summary>
    bool AutoStart { get; set; }

    /// <summary>
    /// Start acquisition even if prob response looks strange
    /// </summary>
    bool ForcedStart { get; set; }

    /// <summary>
    /// Flag to return the End Ear Volume or not
    /// </summary>
    bool SendEndEarVolume { get; set; }

    /// <summary>
    /// Stopping the measurement and holding the pressure
    /// </summary>
    void Halt();

    /// <summary>
    /// Setting the pressure after the tympanogram measurement
    /// </summary>
    PressureValueType AfterMeasurementPressureType { get; set; }
    /// <summary>
    /// Pressure value set next to AfterMeasurementPressureType. The interface does not link the
    /// two, so a caller who chooses a PressureValueType that needs a value must set this property
    /// as well.
    /// </summary>
    double PressureAfterMeasurement { get; set; }

    /// <summary>
    /// Display options for tympanogram measurement
    /// </summary>
    ITympDisplay DisplayOptions { get; }

    /// <summary>
    /// Initial an Ending Pump Speed
    /// </summary>
    int InitialEndingPumpSpeed { get; set; }
    

    /// <summary>
    /// New measurement is ready event
    /// </summary>
    event TympEarVolumeDelegate EarVolumeMeasurement;

    /// <summary>
    /// New measurement is ready event
    /// </summary>
    event NewTympMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Results are ready event
    /// </summary>
    event TympResultDelegate TympResult;

    /// <summary>
    /// Pressure is ready event
    /// </summary>
    event TympPressureDelegate PressureMeasurement;


    /// <summary>
    /// Pauses the Acousting measurement
    /// </summary>
    void Pause();

    /// <summary>
    /// Resume from a paused state
    /// </summary>
    void Resume();


    bool AutoStopAfterPeak { get; set; }

  }

  /// <summary>
  /// Delegate function type for the measurement result event
  /// </summary>
  public delegate void NewTympMeasurementDelegate(double pressure, double impedance, double phase);

  /// <summary>
  /// Delegate function type for the calculated Results event
  /// </summary>
  public delegate void TympResultDelegate(double peakPressure, double peakCompliance,
                                              double volumeGradient, double pressureGradient, double percentageGradient,int volumeexceeded);

  /// <summary>
  /// Delegate function type for the pressure event
  /// </summary>
  public delegate void TympPressureDelegate(double actualPressure, double targetPressure);

 

  /// <summary>
  /// Carries the volume together with an isvalid flag, so subscribers also receive invalid readings
  /// and must check the flag before they use the volume.
  /// </summary>
  public delegate void TympEarVolumeDelegate(double volume, bool isvalid);


}
