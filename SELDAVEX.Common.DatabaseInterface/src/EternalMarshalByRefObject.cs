/*
 * Base of database objects that a host hands across process boundaries. Remoting lifetimes do not
 * exist on .NET 10, so the object simply lives as long as it is referenced.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;

    public abstract class EternalMarshalByRefObject : MarshalByRefObject
    {
    }
}
