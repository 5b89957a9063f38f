// Stand-in for the ADI clinic database host's SDK entry point. The real factory connects to the
// host's database server; this one opens a connection (EchoDatabase) to the in-memory host (EchoHost),
// which keeps the patients, sessions, tests and selected patient across connections.
namespace OtoAccess.Echo.Database
{
    using System;
    using SELDAVEX.Common.DatabaseInterface;

    public static class DatabaseFactory
    {
        /// <param name="applicationGuid">The Guid of the application that connects.</param>
        /// <param name="callback">A callback of the connecting application. The stand-in host has no
        /// user interface of its own that would call it.</param>
        public static IDatabase Create(Guid applicationGuid, Func<bool> callback)
        {
            return new EchoDatabase(applicationGuid);
        }
    }
}
