/*
 * The device names that the MGeraet column of a session head row holds.
 */
namespace DratelioDatabase.Class
{
    public static class DeviceNames
    {
        public const string Ma33 = "MA 33";
        public const string Ma41 = "MA 41";
        public const string Ma42 = "MA 42";
        public const string Ma55 = "MA 55";
        public const string Mi44 = "MI 44";
        public const string Mi44H = "MI 44H";
        public const string EasyTymp = "easyTymp";
        public const string TouchTymp = "touchTymp";
        public const string Pilot = "PilotTest";
        public const string GenericTympanometer = "Tympanometer";
    }
}
