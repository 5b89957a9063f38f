// Stand-in for the ADI clinic database host's SDK: the protocol record of a session.
namespace OtoAccess.Echo.Database
{
    using System;
    using SELDAVEX.Common.DatabaseInterface;

    public class EchoProtocol : PropertyBag, IProtocol
    {
        public Guid UniqueId { get; set; }

        public Guid ApplicationId { get; set; }

        public string Name { get; set; }
    }
}
