namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ReflexModeEnum
    {
        None,
        Ipsi,
        Contra
    }
}
