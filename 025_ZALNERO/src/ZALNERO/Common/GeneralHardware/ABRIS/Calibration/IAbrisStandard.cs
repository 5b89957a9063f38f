using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.GeneralHardware.ABRIS.Calibration
{
    /// <summary>
    /// This describes how to set up a transducer on an output.
    /// </summary>
    public interface IAbrisStandard
    {
        /// <summary>
        /// Gets all frequencies that is used for a specific transducer, output and signal.
        /// If the signal is NB its frequency depends on the transducer, this will retrieve the frequency
        /// dictated by the standard.
        /// </summary>
        /// <param name="outputTransducer">the output where the transducer is connected.</param>
        /// <param name="transducerType">the transducer that are to be used or is used for measurement.</param>
        /// <param name="signalType">Which signal is used.</param>
        /// <returns>Returns frequencies that are important.</returns>
        IList<Int32> GetFrequencies(OutputTransducer outputTransducer, TransducerType transducerType, SignalType signalType);

        /// <summary>
        /// Gets the default calibration level of a specific output, transducer and signal.
        /// </summary>
        /// <param name="transducerType">the transducer that are to be used or is used for measurement.</param>
        /// <param name="outputTransducer">the output where the transducer is connected.</param>
        /// <param name="signalType">Which signal is used.</param>
        /// <param name="frequency">The frequency that is to be calibrated</param>
        /// <returns>The default level of the calibrated value.</returns>
        Double GetDefaultCalibrationLevel(TransducerType transducerType, OutputTransducer outputTransducer, SignalType signalType, Int32 frequency);

        /// <summary>
        /// Gets all calibration infos for a specific transducer type and output
        /// </summary>
        /// <param name="transducerType">the transducer that are to be used or is used for measurement.</param>
        /// <param name="outputTransducer">the output where the transducer is connected.</param>
        /// <returns>An enumeration of all calibration info for the specific transducer on the output.</returns>
        IEnumerable<CalibrationInfo> GetCalibrationInfos(TransducerType transducerType, OutputTransducer outputTransducer);
    }
}
