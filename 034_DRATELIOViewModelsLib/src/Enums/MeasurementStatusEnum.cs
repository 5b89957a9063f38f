namespace DRATELIO.ViewModelsLib.Enums
{
    public enum MeasurementStatusEnum
    {
        None,
        Pass,
        Refer,
        NoSeal,
        FitError,
        Noisy,

        // Other names of the members above.
        NO_STATUS = None,
        NoResultAvailable = None
    }
}
