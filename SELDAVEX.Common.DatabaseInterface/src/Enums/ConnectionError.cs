/*
 * Why the connection to the database host failed; None while it works.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum ConnectionError
    {
        None
    }
}
