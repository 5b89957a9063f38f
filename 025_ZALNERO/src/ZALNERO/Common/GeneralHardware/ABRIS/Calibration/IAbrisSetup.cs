using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.ABRIS.Calibration
{
    /// <summary>
    /// This is a full setup for the loaded abris setup. So the list of output transducers is a list of all possible transducers on the current device.
    /// If a specific device does not support equalization, but use constant calibration, this should not be available. Each transducer has a loaded calib.
    /// </summary>
    public interface IAbrisSetup
    {
        /// <summary>
        /// The outputs supported by the module.
        /// </summary>
        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        /// <summary>
        /// Gets the full name of the transducer connected on the specific channel.
        /// </summary>
        TransducerType this[OutputTransducer output] { get; }

        /// <summary>
        /// This will load the specified output transducer type from the calibration table.
        /// If no calibration exists, this will create a default calibration table.
        /// </summary>
        void SetDefaultCalibrations(OutputTransducer outputTransducer);

        /// <summary>
        /// This will apply the setup from GUI to the calibration table. This will check if the transducer connected to the outputchannel is
        /// the correct transducer type, according to the calibration table. If the transducer type does not match, it will try to create an
        /// empty calibration table. 
        /// This should be (and may only be) called just before the measurement is started.
        /// </summary>
        void Apply(OutputTransducer outputTransducer);
    }
}
