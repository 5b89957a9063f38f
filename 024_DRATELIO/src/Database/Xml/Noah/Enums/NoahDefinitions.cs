/*
 * Exposes the shared integer value UndefInt as a public static field.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public static class NoahDefinitions
    {
        public static int UndefInt = -32767;
    }
}
