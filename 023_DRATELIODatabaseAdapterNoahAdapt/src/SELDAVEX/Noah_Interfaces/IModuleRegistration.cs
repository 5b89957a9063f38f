/*
 * Describes a module's registration with the host. Data types built from a format and a code are
 * grouped into protocols, and Register and Unregister report success as a bool.
 */
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleRegistration
    {
        IModuleRegistrationData ModuleData { get; }

        IModuleRegistrationDataType CreateDateType(short dataFmtStd, short dataTypeCode);

        IModuleRegistrationProtocol CreateProtocol(short code, List<IModuleRegistrationDataType> dataTypes);

        bool Register();

        bool Unregister();
    }
}
