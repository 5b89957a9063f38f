/*
 * Derives from ActionHandlerBase and adds no members of its own.
 */
using Seldavex.Common.HardwareTools.Handlers;

namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class UpdateToneSwitchModeHandler : ActionHandlerBase
    {
    }
}
