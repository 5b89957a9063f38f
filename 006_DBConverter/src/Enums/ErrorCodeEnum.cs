/*
 * The error codes of the converter; each names a text of Properties.Resources.
 */
namespace DBConverter.Enums
{
    public enum ErrorCodeEnum
    {
        DB01,
        DB02,
        DB05,
        DB06,
        DB10
    }
}
