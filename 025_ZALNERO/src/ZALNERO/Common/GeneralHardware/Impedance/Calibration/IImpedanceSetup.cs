/*
 * IImpedanceSetup maps each supported output to its transducer model and applies defaults.
 * IImpedanceStandard returns frequencies, default levels and calibration infos for a given
 * transducer, output and signal.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public interface IImpedanceSetup
  {
    IEnumerable<OutputTransducer> SupportedOutputs { get; }
    TransducerType this[OutputTransducer output] { get; }
    void SetDefaultCalibrations(OutputTransducer outputTransducer);


    /// <summary>
    /// Only used when calibrating the device with TDH39
    /// </summary>
    /// <param name="outputTransducer"></param>
    void Apply(OutputTransducer outputTransducer);
  }

  public interface IImpedanceStandard
  {
    IList<int> GetFrequencies(OutputTransducer outputTransducer, TransducerType transducerType, SignalType signalType);
    /// <summary>
    /// The argument order differs from GetFrequencies: here the transducer type comes first, there
    /// the output transducer does.
    /// </summary>
    double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer outputTransducer, 
                                      SignalType signalType, int frequency);

    IEnumerable<CalibrationInfo> GetCalibrationInfos(TransducerType transducerType, OutputTransducer outputTransducer);
  }
}
