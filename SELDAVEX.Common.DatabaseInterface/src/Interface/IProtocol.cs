/*
 * The protocol a session was recorded with, tied to the application that wrote it.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;

    public interface IProtocol : IPropertyCollection
    {
        Guid UniqueId { get; set; }

        Guid ApplicationId { get; set; }

        string Name { get; set; }
    }
}
