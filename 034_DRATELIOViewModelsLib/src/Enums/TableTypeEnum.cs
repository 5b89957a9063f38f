namespace DRATELIO.ViewModelsLib.Enums
{
    public enum TableTypeEnum
    {
        Standard,
        Masking
    }
}
