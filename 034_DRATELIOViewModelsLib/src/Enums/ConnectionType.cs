namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ConnectionType
    {
        Usb,
        Bluetooth,

        Cable,
        Undefined,

        // Other names of the members above.
        USB = Usb,
        BlueTooth = Bluetooth
    }
}
