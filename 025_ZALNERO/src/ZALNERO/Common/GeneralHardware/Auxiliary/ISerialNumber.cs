/*
 * Reads and writes serial numbers per UnitType, lists the units covered, and generates a new
 * serial number string.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.Collections.Generic;

    /// <summary>
    /// Each value is a distinct single bit: 1, 2, 4, 8 and 0x1000 (4096).
    /// </summary>
    public enum UnitType : short
    {
        Probe = 0x0001,
        Shoulderbox = 0x0002,
        Mainboard = 0x0004,
        PreAmpTransducer = 0x0008,
        ProbeModule = 0x1000
    }

    public interface ISerialNumber
    {
        string GetSerialNumber(UnitType unit);

        void SetSerialNumber(UnitType unit, string serialNumber);

        IEnumerable<UnitType> GetUnitList();

        string GenerateSerialNumber();
    }
}
