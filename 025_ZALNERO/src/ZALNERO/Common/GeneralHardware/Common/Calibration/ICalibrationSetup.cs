/*
 * Assigns a TransducerType to each supported output through an indexer and lists the types allowed
 * for each output. It also reads the cable type and programs it together with a transducer type,
 * and applies or reloads the setup.
 */
namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    using System.Collections.Generic;

    using ZALNERO.Common.GeneralHardware.Attributes;

    public interface ICalibrationSetup
    {
        /// <summary>
        /// OutputTransducer here resolves through the enclosing namespace to
        /// Common.OutputTransducer, where codes 1 and 2 are the testbox speakers.
        /// </summary>
        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        IEnumerable<TransducerType> GetSupportedTransducerTypes(OutputTransducer outputTransducer);

        TransducerType this[OutputTransducer output] { get; set; }

        CableType CableType { get; }

        void ProgramCableType(CableType cableType, TransducerType transducerType);

        [RemoteTimeout(20000)]
        void Apply();

        void Reload();
    }
}
