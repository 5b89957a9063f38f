namespace DRATELIO.ViewModelsLib.Enums
{
    public enum TableTypeEnum
    {
        Standard,
        Masking,

        // Other names of the members above.
        BASE = Standard,
        MASKING = Masking
    }
}
