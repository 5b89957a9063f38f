/*
 * One test of a session: private data (Data), public data, settings, a preview image and its ear
 * side and status as the numbers of EarSideId and StatusId.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public interface ITest : IPropertyCollection
    {
        int Id { get; }

        string Name { get; set; }

        string Settings { get; set; }

        byte[] Data { get; set; }

        string PublicData { get; set; }

        string Image { get; set; }

        int StatusId { get; set; }

        string PathologyInfo { get; set; }

        int EarSideId { get; set; }

        ISession Session { get; }
    }
}
