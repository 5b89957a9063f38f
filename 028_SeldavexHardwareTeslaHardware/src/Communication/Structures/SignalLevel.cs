/*
 * Describes a marshalled table of signal levels in hundredths of a dB. It holds an 11-entry array
 * each for pure tone and narrow band, followed by single values for the noise and speech signals.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldavex.Hardware.TeslaHardware.Communication.Structures
{
    internal struct SignalLevel
    {
        public const int FrequencyCount = 11;

        /// <summary>
        /// ByValArray fixes each array at FrequencyCount entries. With only Int16 fields, the
        /// layout is 22 + 22 + 8 × 2 = 60 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FrequencyCount)]
        public Int16[] PureTone;    //  in 1/100 dB Signal(PureTone or NarrowBand).
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = FrequencyCount)]
        public Int16[] NarrowBand;
        public Int16 TenNoise;  //  in 1/100 dB Signal(TenNoise or WideBand).
        public Int16 WideBandNoise;
        public Int16 SpeechNoiseLin;    //  in 1/100 dB(SpeechNoiseLin, SpeechNoiseNonLin, SpeechNoiseEqFF, Speech, SpeechNonLin, or SpeechEqFF).
        public Int16 SpeechNoiseNonLin;
        public Int16 SpeechNoiseEqFF;
        public Int16 Speech;
        public Int16 SpeechNonLin;
        public Int16 SpeechEqFF;
    }
}
