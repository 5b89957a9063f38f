/*
 * Exposes the ButtonPressed event alongside parameterless Reset and KeepAlive calls.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IPowerButton
    {
        void Reset();

        void KeepAlive();

        event Action ButtonPressed;
    }
}
