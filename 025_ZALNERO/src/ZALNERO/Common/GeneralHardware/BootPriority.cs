/*
 * Ordering values passed with boot callbacks, running from First = 1 to Last = 10, with Normal at
 * 5.
 */
namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// To be used in conjunction with <see cref="IBoot.RegisterDspBooted"/>.
    /// </summary>
    public enum BootPriority
    {
        First = 1,
        Beginning = 2,
        Normal = 5,
        End = 9,
        Last = 10,
    }
}
