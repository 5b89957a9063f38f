namespace DRATELIO.Common.TestData.Enums
{
    public enum MeasurementStatus
    {
        Undefined,

        Pass,

        Fail,

        NotUsed,

        Noisy,

        NoFitError,

        Error,

        Incomplete
    }
}
