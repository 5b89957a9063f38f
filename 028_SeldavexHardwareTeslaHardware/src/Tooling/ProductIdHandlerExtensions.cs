/*
 * Maps a product id to its transducer type and display name. Only 0xD001 is known, giving DD45 and
 * "Tesla 1"; any other id throws ArgumentOutOfRangeException.
 */
using System;
using Seldavex.Common.HardwareTools.Handlers;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;


namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal static class ProductIdHandlerExtensions
    {
        public static TransducerType GetTransducerType(this ProductIdHandler productIdHandler)
        {
            // With an unknown id, this throws as soon as ProductName is read or a
            // SingleTransducerTypeHandler is built.
            switch ((int)productIdHandler)
            {
                case 0xD001:
                    return TransducerType.DD45;
                default:
                    throw new ArgumentOutOfRangeException(nameof(productIdHandler), productIdHandler, null);
            }
        }

        public static string GetName(this ProductIdHandler productIdHandler)
        {
            switch ((int)productIdHandler)
            {
                case 0xD001:
                    return "Tesla 1";
                default:
                    throw new ArgumentOutOfRangeException(nameof(productIdHandler), productIdHandler, null);
            }
        }
    }
}
