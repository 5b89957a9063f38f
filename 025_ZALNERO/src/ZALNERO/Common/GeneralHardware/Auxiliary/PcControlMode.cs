// ReSharper disable once CheckNamespace
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    /// <summary>
    /// Flags lets CompleteControl (1) and MonitorMode (2) combine into 3, and None is 0.
    /// </summary>
    [Flags]
    public enum PcControlMode
    {
        None = 0x00,
        CompleteControl = 0x01,
        MonitorMode = 0x02
    }
}
