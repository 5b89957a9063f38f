/*
 * Ear side codes; their Right and Left values seed both HWOutputChannel enums.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWEarSide
    {
        Undefined = -1,
        Right = 0,
        Left = 1,
        Both = 2,
    }
}
