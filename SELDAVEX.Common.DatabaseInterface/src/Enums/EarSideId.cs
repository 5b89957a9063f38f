/*
 * Ear side of a test, stored as a number in ITest.EarSideId. The numbers are those of the test
 * data's EarSide (Undefined 1, Left 2, Right 3, Both 4), because both are compared on that field.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum EarSideId
    {
        None = 1,
        Left = 2,
        Right = 3,
        Both = 4
    }
}
