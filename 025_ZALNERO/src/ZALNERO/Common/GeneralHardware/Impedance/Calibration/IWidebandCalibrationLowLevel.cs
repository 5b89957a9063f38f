/*
 * Low-level steps for building a wideband device calibration: single adult and infant runs, then
 * uploads of reflectance and incident data with their scales. Raw bytes come back through NewData.
 */
using System;
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// Interface to handle the low level actions for a wideband calibration, calling all
  /// needed measurements to build a device calibration.
  /// </summary>
  /// <remarks>
  /// This interface is to be used from IWideBandCalibration.
  /// It is supposed that the following steps are followed.
  /// 1) Start a measurement via StartSingle with isAdult set to true
  /// 2) Wait for the adult measurement to complete
  /// 3) Start a measurement via StartSingle with isAdult set to false
  /// 4) Wait for the infant measurement to complete
  /// 5) Merge the data to create a device calibration via the other methods
  /// If any of the callbacks are fired with a non zero value then the measurement
  /// was not completed and the calibration will not succeed
  /// </remarks>
  public interface IWidebandCalibrationLowLevel : IMeasurement
  {
    void StartSingle(bool isAdult);
    /// <summary>
    /// Each upload pairs a short array with a float scale, matching the
    /// Reflectance/ReflectanceScale and Incident/IncidentScale pairs of IWBCalibrationResult, so a
    /// result's fields can be passed straight through.
    /// </summary>
    void SendReflectanceDataToDsp(bool largeDiameter, short[] reflectance, float scale);
    void SendIncidentDataToDsp(bool largeDiameter, short[] incident, float scale);
    event Action<byte[]> NewData;
  }

}
