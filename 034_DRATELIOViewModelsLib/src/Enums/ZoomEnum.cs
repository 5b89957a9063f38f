namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ZoomEnum
    {
        None,
        In,
        Out
    }
}
