/*
 * Holds an array of ushort values through the shared HandlerBase wrapper.
 */
using Seldavex.Common.HardwareTools.Handlers;

namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class AllChannelsHandler : HandlerBase<ushort[]>
    {
        public AllChannelsHandler(ushort[] values) : base(values) { }
    }
}
