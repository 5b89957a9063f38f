/*
 * Exposes the device clock as a single read-write DateTime.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IRealTimeClock
    {
        DateTime DateTime { get; set; }

    }
}
