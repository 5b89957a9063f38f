/*
 * Reads the instrument serial number and sets it with an access code; the set returns a bool.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.IXTADOR
{
    public interface IInstrumentSerialNumber
    {
        string SerialNumber { get; }

        bool SetSerialNumber(string serialNumber, string accessCode);
    }
}
