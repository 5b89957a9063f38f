/*
 * Ear selection, with None as the default zero value.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum Ear
    {
        None,
        Right,
        Left,
    }
}
