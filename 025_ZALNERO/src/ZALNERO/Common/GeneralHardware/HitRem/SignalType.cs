/*
 * Numbers the stimulus signals. Mic1 to CD2 are n × 65536 + 6 for n = 1 to 4, so CD1 = 3 × 65536 +
 * 6 = 196614, and SpeechNoiseIltass is 65546.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum SignalType : int
    {
        Off = 0,
        PureTone = 1,
        WarbleTone = 2,
        NarrowBandNoise = 3,
        WhiteNoise = 4,
        SpeechNoise = 5,
        WaveFileLeft = 10,
        WaveFileRight = 11,
        PinkNoise = 18,
        Chirp = 19,
        WhiteNoiseBandLimited = 20,
        PseudoRandomNoise = 21,
        SpeechNoiseIltass = 65540 + 6, // i.e. !!! it won't work with measure left / right !!! 
        Mic1 = 65536 + 6,
        Mic2 = 131072 + 6,
        CD1 = 196608 + 6,
        CD2 = 262144 + 6
    }
}
