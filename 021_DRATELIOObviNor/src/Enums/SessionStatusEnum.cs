/*
 * Session states; None is zero and so is the default value.
 */
namespace DRATELIO.ObviNor.Enums
{
    /// <summary>
    /// Session Status Enumeration.
    /// </summary>
    public enum SessionStatusEnum
    {
        None = 0,
        Loaded,
        Unloaded
    }
}
