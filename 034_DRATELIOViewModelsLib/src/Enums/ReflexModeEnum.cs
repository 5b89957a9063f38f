namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ReflexModeEnum
    {
        None,
        Ipsi,
        Contra,

        Manual,

        // Other names of the members above.
        NoReflex = None,
        Ipsilateral = Ipsi,
        Contralateral = Contra
    }
}
