/*
 * State change of the connection to the database host, sent with IDatabase.ConnectionStatusChanged.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum ConnectionStatus
    {
        BeforeDisconnect
    }
}
