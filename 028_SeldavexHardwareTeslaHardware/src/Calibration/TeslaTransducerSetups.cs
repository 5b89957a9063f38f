/*
 * The transducer setup of each output. The transducer head is built into the device, so every
 * output has the product's transducer type and the device's serial number.
 */
using System.Collections.Generic;
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
    internal class TeslaTransducerSetups
    {
        /// <summary>
        /// One setup per output, made on first request and returned again afterwards, so a
        /// transducer type set on it lasts as long as this object.
        /// </summary>
        private readonly Dictionary<OutputTransducer, TransducerSetup> setups = new Dictionary<OutputTransducer, TransducerSetup>();
        private readonly SingleTransducerTypeHandler transducerTypeHandler;
        private readonly SerialNumberHandler serialNumberHandler;

        public TeslaTransducerSetups(SingleTransducerTypeHandler transducerTypeHandler, SerialNumberHandler serialNumberHandler)
        {
            this.transducerTypeHandler = transducerTypeHandler;
            this.serialNumberHandler = serialNumberHandler;
        }

        public ITransducerSetup GetTransducerSetup(OutputTransducer output)
        {
            if (!setups.TryGetValue(output, out TransducerSetup setup))
                setups[output] = setup = new TransducerSetup(transducerTypeHandler, serialNumberHandler);
            return setup;
        }

        private class TransducerSetup : ITransducerSetup
        {
            private readonly SerialNumberHandler serialNumberHandler;

            public TransducerSetup(TransducerType transducerType, SerialNumberHandler serialNumberHandler)
            {
                TransducerType = transducerType;
                this.serialNumberHandler = serialNumberHandler;
            }

            /// <summary>
            /// Settable, but the new type is kept only in this setup, not written to the device.
            /// </summary>
            public TransducerType TransducerType { get; set; }

            public string Serial
            {
                // Every output reads and writes through the same handler, so all outputs share one
                // serial, and each get reads the calibration block from the device.
                get => serialNumberHandler.Serial;
                set => serialNumberHandler.Serial = value;
            }

            /// <summary>
            /// Always false for these setups.
            /// </summary>
            public bool Linearized => false;
        }
    }
}
