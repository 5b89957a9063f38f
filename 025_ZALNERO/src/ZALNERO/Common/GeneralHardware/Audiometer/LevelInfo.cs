/*
 * A level for one signal at one frequency, such as a maximum output level. Two LevelInfo values
 * are equal when signal and frequency match; the level is not compared, so a list can be searched
 * for the entry of a signal and frequency.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public struct LevelInfo : IEquatable<LevelInfo>
    {
        public LevelInfo(SignalType signalType, int frequency, double level)
        {
            SignalType = signalType;
            Frequency = frequency;
            Level = level;
        }

        public SignalType SignalType { get; set; }

        public int Frequency { get; set; }

        public double Level { get; set; }

        public bool Equals(LevelInfo other)
        {
            return SignalType == other.SignalType && Frequency == other.Frequency;
        }

        public override bool Equals(object obj) => obj is LevelInfo other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(SignalType, Frequency);

        public override string ToString() => $"{SignalType} {Frequency} Hz: {Level} dB";
    }
}
