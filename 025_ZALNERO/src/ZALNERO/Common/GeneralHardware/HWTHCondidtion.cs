/*
 * Threshold condition: Unaided = 0, Aided = 1, Undefined = -1.
 */
namespace ZALNERO.Common.GeneralHardware
{
   public enum HWTHCondidtion
    {
        Undefined = -1,
        Unaided = 0,
        Aided = 1,
    }
}
