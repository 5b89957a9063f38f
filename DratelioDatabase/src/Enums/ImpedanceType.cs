/*
 * The impedance tests named in the Wandler text of an impedance session, each followed by its
 * sides, e.g. "TYM-L ETF-RL": tympanogram, reflex decay and Eustachian tube function.
 */
namespace DratelioDatabase.Enums
{
    public enum ImpedanceType
    {
        TYM,
        DEC,
        ETF
    }
}
