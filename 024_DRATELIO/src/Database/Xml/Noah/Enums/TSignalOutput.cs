/*
 * Signal output codes. These match SignalOutput_Type numerically only up to 13: user slots are 21
 * to 23 here but 14 to 16 there, so a plain numeric cast between the two types goes wrong for user
 * values.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TSignalOutput
    {
        so_Unknown = 0,
        so_NoSignalOutput = 1,
        so_ACL = 2,
        so_ACR = 3,
        so_ACBin = 4,
        so_BCL = 5,
        so_BCR = 6,
        so_BCBin = 7,
        so_FFL = 8,
        so_FFR = 9,
        so_FFBin = 10,
        so_IPL = 11,
        so_IPR = 12,
        so_IPBin = 13,
        so_User1 = 21,
        so_User2 = 22,
        so_User3 = 23,
    }
}
