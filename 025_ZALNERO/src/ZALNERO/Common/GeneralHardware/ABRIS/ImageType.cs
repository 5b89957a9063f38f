/*
 * Image kind codes: Undefined = 0, Mastoid = 1, Nape = 2.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public enum ImageType
    {
        Undefined = 0,
        Mastoid = 1,
        Nape = 2,
    }
}
