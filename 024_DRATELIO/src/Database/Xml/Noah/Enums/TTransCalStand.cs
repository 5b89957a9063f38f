/*
 * Transducer calibration standard codes, 0 to 11. The user slots are at 21 to 23, so 12 to 20 cast
 * to unnamed values.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TTransCalStand
    {
        tc_Unknown = 0,
        tc_NoTransCalStand = 1,
        tc_ISO389 = 2,
        tc_ISO389_FFEQ = 3,
        tc_ISO7566 = 4,
        tc_ISO7566_FFEQ = 5,
        tc_ISO8798 = 6,
        tc_ISO8798_FFEQ = 7,
        tc_ISO226 = 8,
        tc_ISO226_FFEQ = 9,
        tc_ANSIS36 = 10,
        tc_ANSIS36_FFEQ = 11,
        tc_User1 = 21,
        tc_User2 = 22,
        tc_User3 = 23,
    }
}
