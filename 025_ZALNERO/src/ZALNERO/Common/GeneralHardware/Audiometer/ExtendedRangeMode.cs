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
    }
}
