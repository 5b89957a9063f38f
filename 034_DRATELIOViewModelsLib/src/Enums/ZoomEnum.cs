namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ZoomEnum
    {
        None,
        In,
        Out,

        Auto,

        // Other names of the members above.
        ZoomIn = In,
        ZoomOut = Out
    }
}
