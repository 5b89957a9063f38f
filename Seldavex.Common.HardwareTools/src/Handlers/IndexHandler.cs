/*
 * The index of the component (a channel, for example) that is being built.
 */
namespace Seldavex.Common.HardwareTools.Handlers
{
    public class IndexHandler : HandlerBase<int>
    {
        public IndexHandler(int index) : base(index) { }
    }
}
