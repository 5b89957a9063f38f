/*
 * Carries the new connection state a device wrapper reports when its connection changes; it is
 * read-only once constructed.
 */
using System;
using Dratelio.Platform.DD65.Enums;

namespace Dratelio.Platform.DD65.EventArgs
{
    public class ConnectionStateChangedEventArgs : System.EventArgs
    {
        public ConnectionState ConnectionState { get; }

        public ConnectionStateChangedEventArgs(ConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }
    }
}
