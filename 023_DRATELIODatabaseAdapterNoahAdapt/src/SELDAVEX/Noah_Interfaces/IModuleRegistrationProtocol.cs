/*
 * A protocol of a module registration: a code with its data types, as IModuleRegistration.CreateProtocol
 * builds it on the host's registration protocol.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleRegistrationProtocol
    {
    }
}
