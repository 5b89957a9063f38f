/*
 * Registers or unregisters a module for the database type in Type. Each operation has a plain form
 * and a Try form, returns a bool and takes an optional logger.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.DataManagement.Interface
{
  public interface IModuleRegistrationService
  {
    DatabaseType Type { get; }

    string RegisterArg { get; }

    string UnregisterArg { get; }

    bool RegisterModule(ILogger logger = null);

    bool TryRegisterModule(ILogger logger = null);

    bool UnregisterModule(ILogger logger = null);

    bool TryUnregisterModule(ILogger logger = null);
  }
}
