/*
 * Output ear choices, each mapped to a matching speaker setting.
 */
namespace Dratelio.Platform.DD65.Enums
{
    public enum EarSide
    {
        None,
        Left,
        Right
    }
}
