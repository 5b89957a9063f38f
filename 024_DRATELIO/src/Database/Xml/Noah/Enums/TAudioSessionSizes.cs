/*
 * Byte sizes of audio session parts. Several members share a value (for example 446, 494, 398 and
 * 214), so converting such a number back to a name cannot tell them apart.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TAudioSessionSizes
    {
        AudioSession = 36128,

        Meascond = 206,
        ToneAudiogram = 446,
        ABLBAudiogram = 2126,
        StengerAudiogram = 446,
        DLIAudiogram = 494,
        DLFAudiogram = 494,
        SiSiAudiogram = 542,
        DecayAudiogram = 806,
        SpeechDLAudiogram = 398,
        SpeechSRTAudiogram = 398,
        SpeechMCLAudiogram = 214,
        SpeechUCLAudiogram = 214,
        MeasurementNotes = 404,
        ToneAvgCalcValues = 8,
    }
}
