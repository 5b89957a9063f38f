/*
 * The kind of patient database behind an IDatabase. The spellings that callers use for one host
 * (Noah, NOAH, Noah4, Noah2180, and Local, which the hearing-care host's adapter reports; Adi, ADI)
 * are aliases of one value.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum DatabaseType
    {
        Underfined = 0,
        HIMSA = 2,
        Noah = 3,
        Otobase = 4,
        Mia = 5,
        Adi = 6,
        Atlas = 7,
        Volatile = 8,

        NOAH = Noah,
        Noah4 = Noah,
        Noah2180 = Noah,
        Local = Noah,
        ADI = Adi
    }
}
