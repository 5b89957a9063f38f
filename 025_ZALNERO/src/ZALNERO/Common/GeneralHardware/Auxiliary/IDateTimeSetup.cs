/*
 * Groups clock format and daylight-saving settings as read-write properties beside a parameterless
 * Write method. DaylightStart and DaylightEnd are arrays, so several start and end dates can be
 * held.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IDateTimeSetup
    {
        bool Time24Hour { get; set; }

        string DateFormat { get; set; }

        DateTime[] DaylightStart { get; set; }

        DateTime[] DaylightEnd { get; set; }

        TimeSpan DaylightChange { get; set; }

        void Write();
    }
}
