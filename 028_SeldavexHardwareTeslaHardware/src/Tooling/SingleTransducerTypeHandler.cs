/*
 * Holds the transducer type fixed by the product id; construction throws for any id other than
 * 0xD001.
 */
using Seldavex.Common.HardwareTools.Handlers;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class SingleTransducerTypeHandler : HandlerBase<TransducerType>
    {
        public SingleTransducerTypeHandler(ProductIdHandler productIdHandler) : base(productIdHandler.GetTransducerType()) { }
    }
}
