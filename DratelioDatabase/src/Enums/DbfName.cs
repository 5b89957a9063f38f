/*
 * The tables of a DRATELIO database directory. Each is the file <name>.dbf, named in lower case.
 * Patient holds the patients; Messen holds one head row per session, keyed by IdMessen and tied to
 * its patient by PatNr; the other tables hold the measured rows of a session under its IdMessen.
 */
namespace DratelioDatabase.Enums
{
    public enum DbfName
    {
        Patient,
        Messen,
        Ton,
        Sprache,
        Spr2,
        ImpLeist,
        ImpKurv,
        Notiz
    }
}
