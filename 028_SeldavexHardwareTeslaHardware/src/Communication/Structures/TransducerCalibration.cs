/*
 * Mirrors the device's calibration block, so ReadCalibration can marshal its bytes straight into
 * it. It also looks up the theoretical maximum pure-tone level for the left or right output at a
 * given frequency.
 */
using System;
using ZALNERO.Common.CommonTools.CollectionTools;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZALNERO.Common.GeneralHardware.Audiometer;
using Seldavex.Hardware.TeslaHardware.Communication;


namespace Seldavex.Hardware.TeslaHardware.Communication.Structures
{
    internal struct TransducerCalibration
    {
        public ushort Version;
        public ushort Unused;
        public TransducerHead Head;
        public SignalLevel TheoreticalMaxLevelLeft;
        public SignalLevel TheoreticalMaxLevelRight;
        public SignalLevel MaxLevelHL;
        public SignalLevel HlToSpl;
        /// <summary>
        /// The fixed size of 2 makes the marshaller read exactly two shorts in place; changing it
        /// shifts every later field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public short[] MicrophoneInputOffset;
        public short ToneStandard;
        public short SpeechStandard;
        public short CalibrationMode;
        public uint Crc;

        public double GetTheoreticalMax(OutputTransducer output, int frequency)
        {
            SignalLevel signalLevel = GetSignalLevel(output);
            // Stored values are hundredths. For example, at 1000 Hz, which is index 4, a stored
            // 9500 returns 95.0.
            return signalLevel.PureTone[HardwareFeatures.Frequencies.IndexOf(frequency)] / 100f;
        }

        private SignalLevel GetSignalLevel(OutputTransducer output)
        {
            switch (output)
            {
                case OutputTransducer.Left: return TheoreticalMaxLevelLeft;
                case OutputTransducer.Right: return TheoreticalMaxLevelRight;
                // Only left and right have a table; any other output throws.
                default: throw new ArgumentOutOfRangeException(nameof(output), output, null);
            }
        }
    }
}
