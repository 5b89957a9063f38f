namespace DRATELIO.ViewModelsLib.Enums
{
    public enum StimulusFilterEnum
    {
        ShowAll,
        ShowPureTone,
        ShowNoise
    }
}
