/*
 * Raises ClientCommand with two integers, a command number and its parameter, to every subscriber.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.CommonDbCompatibility
{
    public delegate void ClientCommandDelegate(int Command, int Param);

    public interface IIMCProtocol
    {
        event ClientCommandDelegate ClientCommand;
    }
}
