namespace DRATELIO.Common.TestData.Enums
{
    public enum ToneAudiometryStatus
    {
        Undefined = 0,

        NotHeard = 1,

        Heard = 2
    }
}
