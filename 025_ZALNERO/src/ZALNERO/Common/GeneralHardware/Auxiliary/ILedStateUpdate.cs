/*
 * Raises LedChange with a nullable bool state and an Enum value, so null can arrive as a state.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface ILedStateUpdate
    {
        event Action<bool?, Enum> LedChange;

    }
}
