/*
 * Connection states; Connected is value zero, so it is the default.
 */
namespace Dratelio.Platform.DD65.Enums
{
    public enum ConnectionState
    {
        Connected,
        Disconnected
    }
}
