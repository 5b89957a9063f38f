// ReSharper disable once CheckNamespace
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>
    /// Exposes the current HardwareError and raises HardwareErrorEvent through a
    /// HardwareErrorDelegate.
    /// </summary>
    public interface IHardwareErrors
    {
        HardwareError HardwareError { get; }

        event HardwareErrorDelegate HardwareErrorEvent;
    }
}
