namespace DRATELIO.ViewModelsLib.Enums
{
    public enum StimulusFilterEnum
    {
        ShowAll,
        ShowPureTone,
        ShowNoise,

        Off,
        OnUnweighted,
        OnWeighted,

        // Other names of the members above.
        All = ShowAll,
        Tone = ShowPureTone,
        Noise = ShowNoise
    }
}
