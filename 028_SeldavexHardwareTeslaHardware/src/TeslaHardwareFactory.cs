/*
 * Public entry point: it wraps the raw product id in a ProductIdHandler and builds the device
 * driver around it.
 */
using Seldavex.Common.HardwareTools.Handlers;
using ZALNERO.Common.GeneralHardware;

namespace Seldavex.Hardware.TeslaHardware
{
    public static class TeslaHardwareFactory
    {
        public static IGeneralHardware CreateHardware(int productId)
        {
            return new TeslaHardware(new ProductIdHandler(productId));
        }
    }
}
