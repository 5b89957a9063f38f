namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ConnectionType
    {
        Usb,
        Bluetooth
    }
}
