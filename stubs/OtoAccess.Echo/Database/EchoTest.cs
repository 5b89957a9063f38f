// Stand-in for the ADI clinic database host's SDK: a test record of a session.
namespace OtoAccess.Echo.Database
{
    using SELDAVEX.Common.DatabaseInterface;

    public class EchoTest : PropertyBag, ITest
    {
        internal EchoTest(ISession session)
        {
            Session = session;
        }

        public int Id { get; private set; }

        public string Name { get; set; }

        public string Settings { get; set; }

        public byte[] Data { get; set; }

        public string PublicData { get; set; }

        public string Image { get; set; }

        public int StatusId { get; set; }

        public string PathologyInfo { get; set; }

        public int EarSideId { get; set; }

        public ISession Session { get; }

        internal void Number(EchoDatabase database)
        {
            if (Id == 0)
                Id = database.NextId();
        }
    }
}
