/*
 * Gives the outcome of a transfer. The aliases Success, Finished, Error and Cancelled reuse
 * earlier values.
 */
namespace DRATELIO.ViewModelsLib.Enums
{
    public enum TransferStatus
    {
        Unknown,
        Completed,
        Failed,
        Canceled,
        NotStarted,

        // Other names of the members above.
        Success = Completed,
        Finished = Completed,
        Error = Failed,
        Cancelled = Canceled
    }
}
