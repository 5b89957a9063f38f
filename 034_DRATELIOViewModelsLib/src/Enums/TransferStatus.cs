namespace DRATELIO.ViewModelsLib.Enums
{
    public enum TransferStatus
    {
        Unknown,
        Completed,
        Failed,
        Canceled,
        NotStarted
    }
}
