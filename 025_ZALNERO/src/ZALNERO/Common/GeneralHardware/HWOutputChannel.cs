/*
 * Output routings for the two channels; both enums copy Right = 0 and Left = 1 from HWEarSide and
 * then count upward, so that, for example, Off = 7.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWOutputChannel1
    {
        Undefined = -1,
        Right = (int)HWEarSide.Right,
        Left = (int)HWEarSide.Left,
        Bone_Right,
        Bone_Left,
        FF1,
        FF2,
        InsertRight,
        InsertLeft,
    }

    public enum HWOutputChannel2
    {
        Undefined = -1,
        Right = (int)HWEarSide.Right,
        Left = (int)HWEarSide.Left,
        Insert_Mask,
        FF1,
        FF2,
        InsertRight,
        InsertLeft,
        Off
    }
}
