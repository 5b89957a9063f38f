namespace DRATELIO.ViewModelsLib.Enums
{
    public enum MeasurementStatusEnum
    {
        None,
        Pass,
        Refer,
        NoSeal,
        FitError,
        Noisy
    }
}
