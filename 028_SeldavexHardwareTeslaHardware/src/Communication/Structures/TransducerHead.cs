/*
 * Describes a packed record of a transducer head, holding the model name and id, the left and
 * right serial numbers, and two calibration times.
 */
using System.Runtime.InteropServices;

namespace Seldavex.Hardware.TeslaHardware.Communication.Structures
{
    /// <summary>
    /// Pack = 1 adds no padding, so with ANSI strings the record is 20 + 4 + 16 + 16 + 4 + 4 = 64
    /// bytes. Each fixed string field holds one character fewer than its SizeConst, to leave room
    /// for the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TransducerHead
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string ModelName;
        public uint ModelId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string ModelSerialNumberLeft;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string ModelSerialNumberRight;
        public uint TimeOfCalib;
        public uint NextTimeOfCalib;
    }
}
