/*
 * Identifies one detected device by the connection string that opens it (a port name, a network
 * address or a serial number). Two identifiers are equal when their connection strings are, so a
 * detector's HashSet holds each device once.
 */
using System;

namespace Dratelio.Common.Communication.Detection
{
    public sealed class DeviceIdentifier : IEquatable<DeviceIdentifier>
    {
        public DeviceIdentifier(string connection)
        {
            Connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public string Connection { get; }

        public bool Equals(DeviceIdentifier other)
        {
            return other != null && string.Equals(Connection, other.Connection, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) => Equals(obj as DeviceIdentifier);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Connection);

        public override string ToString() => Connection;
    }
}
