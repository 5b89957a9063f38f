// Stand-in for the maker's USB detection library: the direction of a plug notice.
namespace DRATELIO.Communication.Enums
{
    public enum PlugEnum
    {
        Unknown,
        Plug,
        Unplug
    }
}
