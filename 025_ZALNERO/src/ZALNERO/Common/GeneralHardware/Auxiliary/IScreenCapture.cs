/*
 * Returns the device display contents as a byte array.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IScreenCapture
    {
        byte[] GetDisplay();
    }
}
