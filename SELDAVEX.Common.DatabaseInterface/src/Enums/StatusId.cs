/*
 * Result status of a test, stored as a number in ITest.StatusId.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum StatusId
    {
        None = 0,
        Pass = 1,
        Refer = 2
    }
}
