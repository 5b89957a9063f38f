/*
 * Result states used by the impedance and OAE status properties; Undefined is the default 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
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

        // Names used by other parts.
        Truncated,
        TimeOut,
        Cancelled,

        // Other names of the members above.
        Unknown = Undefined
    }
}
