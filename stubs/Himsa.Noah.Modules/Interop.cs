// Stand-ins for the host's COM and IMC (instrument communication) types that the adapter names:
// the IMC client handed to a module at launch, the IMC error kinds, the IMC server control and the
// module server. The adapter only passes these through, so they carry no members.
namespace Himsa.Noah.IMC
{
    public interface IIMCClient
    {
    }
}

namespace Himsa.IMC2.DataDefinitions
{
    public enum IMCErrorType
    {
    }
}

namespace HIMSAIMCSERVERCTRLLib
{
    public interface IMCServerCtrl
    {
    }
}

namespace ModuleServer
{
    public interface IModuleServer
    {
    }

    public class ModuleServer : IModuleServer
    {
    }

    public class Action
    {
    }
}
