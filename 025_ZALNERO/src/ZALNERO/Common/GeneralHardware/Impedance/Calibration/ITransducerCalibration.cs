/*
 * Calibrates one output transducer for a chosen signal type and frequency toward CalibrationLevel.
 * It exposes the resulting CalibrationValue together with read-only bounds.
 */
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// Each value is a single bit, with 0x0002 unused. Off is 0 and so is the default.
  /// </summary>
  public enum OutputTransducer : short
  {
    Off = 0x0,
    ProbeIpsi = 0x0001,
    ContraPhone = 0x0004,
    ContraPhone2 = 0x0008,
    Headset1Left = 0x0010,
    Headset1Right = 0x0020
  }

  /// <summary>
  /// Interface for Transducer calibration, currently supporting four transducers Probe, Headset1 with HDA200, HDA280 and HDA300
  /// </summary>
  public interface ITransducerCalibration : IMeasurement
  {
    #region Properties
    OutputTransducer Output { get; set; }
    SignalType Signal { get; set; }
    int Frequency { get; set; }

    /// <summary>
    /// dB SPL the level transducer should be calibrated to.
    /// </summary>
    double CalibrationLevel { get; set; }
    
    /// <summary>
    /// Sometimes the devices need to know when we are doing remote calibration. In this case for eg with
    /// the shoulderbox the output will be wrong if we calibrate one transducer but the other is active. This 
    /// way we can send an event to inform the device we are remote calibrating and there will be no transild period.
    /// </summary>
    void UpdateConfiguration();

    /// <summary>
    /// After the measument.
    /// </summary>
    double CalibrationValue { get; set; }

    /// <summary>
    /// Read-only limits. Nothing here keeps CalibrationValue, which has a setter, between them.
    /// </summary>
    double MinCalibrationValue { get; }
    double MaxCalibrationValue { get; }

    #endregion Properties

  }
}
