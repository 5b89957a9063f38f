/*
 * Level units with explicit values: dBSpl is zero and dBHL is one.
 */
namespace Dratelio.Platform.DD65.Enums
{
    public enum LevelMode
    {
        dBHL = 1,
        dBSpl = 0,
    }
}
