/*
 * Maps voltage ceilings to codes 0x00 to 0x0A. Codes 0 to 5 run from 5 to 10 μV in steps of 1, and
 * codes 6 to 10 double from 20 to 320 μV. The code is therefore not the voltage: Max20uV is 6, not
 * 20, and Max5uV is the default.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum MaxVoltage
    {
        /// <summary>5μV</summary>
        Max5uV = 0x00,
        /// <summary>6μV</summary>
        Max6uV = 0x01,
        /// <summary>7μV</summary>
        Max7uV = 0x02,
        /// <summary>8μV</summary>
        Max8uV = 0x03,
        /// <summary>9μV</summary>
        Max9uV = 0x04,
        /// <summary>10μV</summary>
        Max10uV = 0x05,
        /// <summary>20μV</summary>
        Max20uV = 0x06,
        /// <summary>40μV</summary>
        Max40uV = 0x07,
        /// <summary>80μV</summary>
        Max80uV = 0x08,
        /// <summary>160μV</summary>
        Max160uV = 0x09,
        /// <summary>320μV</summary>
        Max320uV = 0x0A,
    }
}
