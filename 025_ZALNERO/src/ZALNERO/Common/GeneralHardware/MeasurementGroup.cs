/*
 * Group ids are small numbers shifted left by 16, for example ABR = 5 << 16 = 0x50000. Calibration
 * sets bit 30, so it can be OR-ed with any group.
 */
using System;
using System.Linq;

namespace ZALNERO.Common.GeneralHardware
{
    [Flags]
    public enum MeasurementGroup
    {
        Calibration = 0x01 << 30, // this is 2^30

        Undefined = 0x00,
        Audiometer = 0x01 << 16,
        Impedance = 0x02 << 16,
		DPOAE = 0X03 << 16,
        VNG = 0X04 << 16,
        ABR = 0X05 << 16,
        WBR = 0X06 << 16,
        HITREM = 0X07 << 16,
        TEOAE = 0X08 << 16,
        PowerSave = 0X09 << 16,
        // The facter of 0x01 < 16 is opposed from the HW2 postfix by 1
        // as undefined at index 0x00 are not present in HW2.

        GroupMask = 0x7FFF << 16, // Bits 16 to 30 indicate the measurement group.
        /// <summary>
        /// Unlike GroupMask, this mask stops at bit 27, so applying it drops the Calibration bit.
        /// </summary>
        GroupTypeMask = 0xFFF << 16, // used for employing children to a group e.g. for Hit-Rem, the child can be impendance, wbr, hit, rem etc...
    }
}
