/*
 * Auxiliary speech material codes. Named materials use 0 to 12 and the user slots use 21 to 23, so
 * 13 to 20 have no member and cast to unnamed values.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TAUXParm
    {
        ta_Unknown = 0,
        ta_NoAUXParm = 1,
        ta_MonoSyllabicWords = 2,
        ta_MultiSyllabicWords = 3,
        ta_DichoticWords = 4,
        ta_Freiburger = 5,
        ta_Reim = 6,
        ta_Numerals = 7,
        ta_SpondaicWords = 8,
        ta_ConversationalSpeech = 9,
        ta_PhoneticallyBalanced = 10,
        ta_SentenceMaterial = 11,
        ta_BodyParts = 12,
        ta_User1 = 21,
        ta_User2 = 22,
        ta_User3 = 23,
    }
}
