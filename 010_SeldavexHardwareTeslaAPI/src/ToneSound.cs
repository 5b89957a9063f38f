/*
 * Pairs an integer tone frequency with a double level in an immutable value type.
 */
namespace Seldavex.Hardware.TeslaAPI
{
    public struct ToneSound
    {
        public ToneSound(int frequency,double level)
        { 
            Frequency=frequency;
            Level=level;
        }

        public int Frequency { get; }

        public double Level { get; }

    }
}
