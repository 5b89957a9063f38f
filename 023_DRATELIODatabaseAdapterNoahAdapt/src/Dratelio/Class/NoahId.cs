namespace DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class
{
    public class NoahId
    {
        // Manufacturer id assigned by Noah
        public static int SessionsId = 2031716;
    }
}
