/*
 * Extended tone range setting, with Manual = 0 as the default and Undefined last at 3.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    /// <summary>
    /// Setting of extended tone range.
    /// </summary>
    public enum ExtendedRangeMode
    {
        Manual,
        AllwaysOn,
        AllwaysOff,
        Undefined,

        // Names used by the audiometer core and the device drivers.
        Fixed20Db = 4,
        Allowed = Manual,
        AlwaysOff = AllwaysOff,
        AlwaysOn = AllwaysOn,
        Auto = Manual,
        Disabled = AllwaysOff,
        Enabled = AllwaysOn,
        ExtendedRange = AllwaysOn,
        None = Undefined,
        Normal = AllwaysOff,
        NormalRange = AllwaysOff,
        Off = AllwaysOff,
        On = AllwaysOn,
    }
}
