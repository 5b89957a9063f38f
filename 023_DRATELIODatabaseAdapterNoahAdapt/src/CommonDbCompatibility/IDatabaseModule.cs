using System;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.CommonDbCompatibility
{
    /// <summary>
    /// The callback of .NET Framework's System.CrossAppDomainDelegate, which .NET 10 does not have.
    /// </summary>
    public delegate void CrossAppDomainDelegate();

    /// <summary>
    /// Interface declaration for database module.
    /// </summary>
    public interface IDatabaseModule
    {
        /// <summary>
        /// Gets the module name.
        /// </summary>
        /// <value>The name which independently designates each module.</value>
        string Name { get; }

        /// <summary>
        /// Gets the module version.
        /// </summary>
        /// <value>Modules actual version.</value>
        string Version { get; }

        /// <summary>
        /// Used for the initialization of application settings.
        /// </summary>
        /// <remarks>
        /// This method is called with an empty host, to ensure that the module is correctly initialized in the host.
        /// </remarks>
        void Initialize();

        /// <summary>
        /// Requests the database to be set.
        /// </summary>
        /// <value>The database.</value>
        /// <remarks>
        /// This method is called after the Initialize method in order to ensure that no database functionality is needed
        /// to perform the initilization. The specified instance usually represents an IDatabase instance implemented
        /// in a local database. When the FormMain instance is created the instance passed here will be called again to set
        /// the connection for the current user session.
        /// </remarks>
        IDatabase Database { set; }

        /// <summary>
        /// Requests to present a user interface which the module
        /// needs to perform its configuration.
        /// </summary>
        void Finalizer();

        /// <summary>
        /// Enables the specified function.
        /// </summary>
        void Activate();

        /// <summary>
        /// Disables the specified function.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Instructs the module to start working.
        /// </summary>
        void Run();

        /// <summary>
        /// If the core desires to be notified when the module closes its main window/user interface (if there is one, which is possible
        /// but not required), she can specify a callback method to be invoked when this happens.
        /// </summary>
        /// <value>The form closing.</value>
        CrossAppDomainDelegate FormClosing { set; }
    }
}
