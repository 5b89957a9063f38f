/*
 * Reads a requested number of bytes from a patient response plug and writes bytes to it;
 * IsPluggedIn reports whether the plug is present.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IPatientResponsePlugData
    {
        bool IsPluggedIn { get; }

        byte[] Read(int size);

        void Write(byte[] data);
    }
}
