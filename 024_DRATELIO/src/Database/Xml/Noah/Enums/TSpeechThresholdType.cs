/*
 * Speech threshold type codes, with user slots at 21 to 23.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TSpeechThresholdType
    {
        th_Unknown = 0,
        th_NotUsed = 1,
        th_SRT = 2,
        th_SDT = 3,
        th_SAT = 4,
        th_User1 = 21,
        th_User2 = 22,
        th_User3 = 23,
    }
}
