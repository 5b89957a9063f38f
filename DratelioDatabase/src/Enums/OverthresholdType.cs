/*
 * The overthreshold tests named in the Wandler text of a tone audiometry session.
 */
namespace DratelioDatabase.Enums
{
    public enum OverthresholdType
    {
        SISI,
        DEC,
        ABLB
    }
}
