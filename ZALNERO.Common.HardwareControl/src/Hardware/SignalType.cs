/*
 * The signal an output channel plays. Names that the core's generations use for the same source
 * share one value: the pure tone, the white noise, the analog (microphone) input and the copied
 * or inverted signal of another channel.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public enum SignalType
    {
        Off = 0,
        NoSignal = Off,
        None = Off,

        Tone = 1,
        PureTone = Tone,
        Sinus = Tone,

        Warble = 2,
        NarrowBand = 3,

        WhiteNoise = 4,
        Noise = WhiteNoise,

        SpeechNoise = 5,

        /// <summary>
        /// Sinusoidally amplitude modulated tone.
        /// </summary>
        SAM = 6,

        Speech = 7,

        /// <summary>
        /// The input channel set in ISignalControl.InputChannel.
        /// </summary>
        AnalogInput = 8,
        MicSignal = AnalogInput,
        Microphone = AnalogInput,

        /// <summary>
        /// Live speech through the input channel set in ISignalControl.InputChannel.
        /// </summary>
        LTASS = 9,

        /// <summary>
        /// Offered by a device with free-field microphones; its inputs tell which.
        /// </summary>
        FreeField = 10,

        /// <summary>
        /// Masking taken from the channel set in ISignalControl.MasterChannel.
        /// </summary>
        Masked = 11,
        Masked_Right = 12,

        /// <summary>
        /// The signal of the channel set in ISignalControl.MasterChannel, as is or inverted.
        /// </summary>
        Duplicate = 13,
        Copy = Duplicate,
        DuplicateInvert = 14,
        Invert = DuplicateInvert,

        /// <summary>
        /// Sound from the wave player (IWaveFileControl).
        /// </summary>
        WaveFile = 15,
        WaveFilePlayback = 16,
        LoadWave = 17,
        SpeechNoise_Left = 18,
        SpeechNoise_Right = 19,
        AudiometerL = 20,
        AudiometerR = 21,
        TenNoise = 22,

        ExternalChannel4 = 23,
        ExternalSineChannel4 = 24,

        BoneConductor = 25,
        Notch = 26,
        Yellow = 27,
    }
}
