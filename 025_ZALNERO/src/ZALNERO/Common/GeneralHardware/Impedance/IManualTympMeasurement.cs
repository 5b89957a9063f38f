/*
 * Contract for manually controlled tympanometry. The caller bounds pressure with MinPressure and
 * MaxPressure and sets DesiredPressure. NewMeasurement and PressureMeasurement reuse the automatic
 * contract's delegates for samples and for actual versus target pressure. Results arrive through
 * TympResult, PeakPressureResult and an ear volume.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// General Tympanometer interface
  /// </summary>
  public interface IManualTympMeasurement : IMeasurement
  {
    #region Properties

    /// <summary>
    /// Level of the manometric tone in dB SPL
    /// </summary>
    double StimulusLevel { get; set; }

    /// <summary>
    /// Frequency of the manometric tone in Hz
    /// </summary>
    int ProbeFrequency { get; set; }

    /// <summary>
    /// One pressure range limit in daPa
    /// </summary>
    double MinPressure { get; set; }

    /// <summary>
    /// One pressure range limit in daPa
    /// </summary>
    double MaxPressure { get; set; }

    /// <summary>
    /// Set pressure to
    /// </summary>
    double DesiredPressure { get; set; }

    /// <summary>
    /// Set pump speed for the measurement and also the speed used by the
    /// pressure control during VolumeTest.
    /// </summary>
    TympPumpSpeed PumpSpeed { get; set; }

    /// <summary>
    /// Only active when pumpspeed is set to custom.
    /// </summary>
    int PumpSpeedValue { get; set; }

    /// <summary>
    /// resolution 0.1 daPa
    /// </summary>
    double Resolution { get; set; }

    bool AutoStart { get; set; }

    /// <summary>
    /// Start acquisition even if prob response looks strange
    /// </summary>
    bool ForcedStart { get; set; }

    /// <summary>
    /// Has no summary. The pressure test contract carries a matching UseExpansionChamber flag.
    /// </summary>
    bool ExpansionChamber { get; set; }
    
    /// <summary>
    /// Setting pressure after measurement
    /// </summary>
    PressureValueType AfterMeasurementPressureType { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Stopping the measurement and holding the pressure
    /// </summary>
    void Halt();

    #endregion Methods

    #region Events

    /// <summary>
    /// New measurement is ready event
    /// </summary>
    event NewTympMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Pressure is ready event
    /// </summary>
    event TympPressureDelegate PressureMeasurement;

    /// <summary>
    /// shall send the final Peak Pressure only when the decisions is made in the 
    /// frequent measurer.
    /// </summary>
    event Action<double> PeakPressureResult;

    event TympResultDelegate TympResult;

    /// <summary>
    /// Unlike ITympMeasurement.EarVolumeMeasurement, this event passes no validity flag with the
    /// volume, so a subscriber cannot tell valid from invalid readings through it.
    /// </summary>
    event Action<double> EarVolumeMeasurement;

    #endregion Events
  }
}
