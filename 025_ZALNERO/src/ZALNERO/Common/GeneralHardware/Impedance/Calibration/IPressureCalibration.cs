/*
 * Calibrates a chosen pressure sensor at CalibrationPressure and reports the sensor with a double
 * result.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum SensorType
  {
    Mainboard = 0x0001,
    MainboardSafetyValve = 0x0002,
    ShoulderBox = 0x0004,
    /// <summary>
    /// AllSensors is its own bit, 0x0008. It is not the OR of the other three, which would be
    /// 0x0007.
    /// </summary>
    AllSensors = 0x0008
  }

  /// <summary>
  /// General test interface
  /// </summary>
  public interface IPressureCalibration : IMeasurement
  {
    #region Properties

    IEnumerable<SensorType> SupportedSensors { get; }

    SensorType SensorType { get; set; }

    int CalibrationPressure { get; set; }

    #endregion Properties

    #region Event

    event Action<SensorType, double> PressureCalibrationResult;

    #endregion Event
  }
}
