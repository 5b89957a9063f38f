/*
 * Converts between the test-level SignalType and the hardware-level signal and microphone enums,
 * and builds the list of signal types the hardware can offer. The instance methods map a test
 * signal to a hardware microphone input or a hardware signal. For auto-selected free-field
 * microphones, the input is resolved through the microphone sense object given to the constructor.
 * The static methods map hardware signals and microphone inputs back, give the name used in XML,
 * and build the supported list from these reverse maps plus extra noise types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    public sealed class EnumConverter
    {
        /// <summary>
        /// May be null; in that case GetInput uses the requested free-field microphone as given.
        /// </summary>
        private readonly IMicrophoneSense microphoneSense;
        
        public EnumConverter(IMicrophoneSense microphoneSense)
        {
            this.microphoneSense = microphoneSense;
        }

        /// <summary>
        /// Air and bone microphones map directly, free-field kinds may be replaced by the currently
        /// sensed microphone, and every other signal, including tones and noises, gives Off.
        /// </summary>
        public MicrophoneInput GetInput(SignalType signal)
        {
            switch (signal)
            {
                case SignalType.AirMicrophone:
                    return MicrophoneInput.External;
                case SignalType.BoneMicrophone:
                    return MicrophoneInput.Bone;
                case SignalType.FreeFieldMicrophone1:
                case SignalType.FreeFieldMicrophone2:
                case SignalType.AutoSenseFreeFieldMicrophone:
                case SignalType.FreeFieldDualMicrophone:
                    {
                        var signalType = signal;
                        // The sensed microphone replaces the request only when auto-select is on
                        // and the requested kind is among the involved types; for example,
                        // requesting FreeFieldMicrophone1 while the sense reports
                        // FreeFieldMicrophone2 yields Free2.
                        if (microphoneSense != null && microphoneSense.AutoSelectMicrophone &&
                            microphoneSense.InvolvedTypes.Contains(signal))
                            signalType = microphoneSense.CurrentMicrophone;
                        switch (signalType)
                        {
                            case SignalType.FreeFieldMicrophone1:
                                return MicrophoneInput.Free1;
                            case SignalType.FreeFieldMicrophone2:
                                return MicrophoneInput.Free2;
                            case SignalType.FreeFieldDualMicrophone:
                                return MicrophoneInput.Free4;
                            case SignalType.AutoSenseFreeFieldMicrophone:
                                return MicrophoneInput.Autosense;
                            default:
                                // Reached when the sensed current microphone is not one of the
                                // four free-field kinds, for example AirMicrophone.
                                throw new ArgumentException();
                        }
                    }
                default:
                    return MicrophoneInput.Off;
            }
        }

        /// <summary>
        /// All microphone kinds and SpeechSpeechNoise produce NoSignal, several speech and noise
        /// types share the left or right audiometer channel, and unlisted values fall back to
        /// NoSignal.
        /// </summary>
        public HardwareControl.Hardware.SignalType GetSignal(SignalType signal)
        {
            switch (signal)
            {
                case SignalType.AirMicrophone:
                case SignalType.BoneMicrophone:
                case SignalType.FreeFieldMicrophone1:
                case SignalType.FreeFieldMicrophone2:
                case SignalType.SpeechSpeechNoise:
                case SignalType.AutoSenseFreeFieldMicrophone:
                case SignalType.FreeFieldDualMicrophone:
                    return HardwareControl.Hardware.SignalType.NoSignal;
                case SignalType.External:
                    return HardwareControl.Hardware.SignalType.ExternalChannel4; // 0x1000000C;
                case SignalType.NarrowBand:
                    return HardwareControl.Hardware.SignalType.NarrowBand;
                case SignalType.Off:
                    return HardwareControl.Hardware.SignalType.NoSignal;
                case SignalType.Tone:
                    return HardwareControl.Hardware.SignalType.Tone;
                case SignalType.SpeechNoise:
                    return HardwareControl.Hardware.SignalType.SpeechNoise;
                // ILTASS speech noise, TEN noise and speech-left all become AudiometerL, so the
                // static reverse GetSignal turns each of them into SpeechLeftSpeechNoiseRight, not
                // the original type.
                case SignalType.SpeechNoiseTenSecondsIltass1:
                    return HardwareControl.Hardware.SignalType.AudiometerL;
                case SignalType.TenNoise:
                    return HardwareControl.Hardware.SignalType.AudiometerL;
                case SignalType.Warble:
                    return HardwareControl.Hardware.SignalType.Warble;
                case SignalType.SpeechLeftSpeechNoiseRight:
                    return HardwareControl.Hardware.SignalType.AudiometerL;
                case SignalType.SpeechRightSpeechNoiseLeft:
                    return HardwareControl.Hardware.SignalType.AudiometerR;
                case SignalType.WhiteNoise:
                // Both white-noise kinds share one hardware signal, and the reverse map returns
                // WhiteNoise for it.
                case SignalType.WhiteNoiseMasking:
                    return HardwareControl.Hardware.SignalType.WhiteNoise;
                case SignalType.ExternalSine:
                    return HardwareControl.Hardware.SignalType.ExternalSineChannel4;
                default:
                    return HardwareControl.Hardware.SignalType.NoSignal;
            }
        }

        
        /// <summary>
        /// Maps a hardware signal back to a test signal; any unlisted hardware value, including
        /// FreeField, becomes Off, which GetSupportedSignalTypes treats as unsupported.
        /// </summary>
        public static SignalType GetSignal(HardwareControl.Hardware.SignalType signal)
        {
            switch (signal)
            {
                case HardwareControl.Hardware.SignalType.NoSignal:
                    return SignalType.Off;
                case HardwareControl.Hardware.SignalType.Tone:
                    return SignalType.Tone;
                case HardwareControl.Hardware.SignalType.Warble:
                    return SignalType.Warble;
                case HardwareControl.Hardware.SignalType.NarrowBand:
                    return SignalType.NarrowBand;
                case HardwareControl.Hardware.SignalType.WhiteNoise:
                    return SignalType.WhiteNoise;
                case HardwareControl.Hardware.SignalType.SpeechNoise:
                    return SignalType.SpeechNoise;
                case HardwareControl.Hardware.SignalType.AudiometerL:
                    return SignalType.SpeechLeftSpeechNoiseRight;
                case HardwareControl.Hardware.SignalType.AudiometerR:
                    return SignalType.SpeechRightSpeechNoiseLeft;
                // The hardware TenNoise maps to SpeechSpeechNoise here, not to TenNoise.
                case HardwareControl.Hardware.SignalType.TenNoise:
                    return SignalType.SpeechSpeechNoise;
                case HardwareControl.Hardware.SignalType.ExternalChannel4:
                    return SignalType.External;
                case HardwareControl.Hardware.SignalType.ExternalSineChannel4:
                    return SignalType.ExternalSine;
                default:
                    return SignalType.Off;
            }
        }

        /// <summary>
        /// Gives Off for MicrophoneInput.Off and for any unlisted input, and
        /// GetSupportedSignalTypes skips inputs that map to Off.
        /// </summary>
        public static SignalType GetSignal(HardwareControl.Hardware.MicrophoneInput signal)
        {
            switch (signal)
            {
                case MicrophoneInput.Free1:
                    return SignalType.FreeFieldMicrophone1;
                case MicrophoneInput.Free2:
                    return SignalType.FreeFieldMicrophone2;
                case MicrophoneInput.Free4:
                    return SignalType.FreeFieldDualMicrophone;
                case MicrophoneInput.Autosense:
                    return SignalType.AutoSenseFreeFieldMicrophone;
                case MicrophoneInput.External:
                    return SignalType.AirMicrophone;
                case MicrophoneInput.Bone:
                    return SignalType.BoneMicrophone;
                default:
                    return SignalType.Off;
            }
        }

        /// <summary>
        /// Tone, warble and external sine share the name Tone, and every microphone and
        /// speech-channel type shares Speech. Anything unlisted, including WhiteNoiseMasking,
        /// External and SpeechSpeechNoise, gives OFF.
        /// </summary>
        public static string GetXmlSignal(SignalType signal)
        {
            switch (signal)
            {
                case SignalType.Tone:
                case SignalType.Warble:
                case SignalType.ExternalSine:
                    return "Tone";
                case SignalType.NarrowBand:
                    return "NarrowBand";
                case SignalType.WhiteNoise:
                    return "WhiteNoise";
                case SignalType.AirMicrophone:
                case SignalType.BoneMicrophone:
                case SignalType.FreeFieldMicrophone1:
                case SignalType.FreeFieldMicrophone2:
                case SignalType.SpeechLeftSpeechNoiseRight:
                case SignalType.SpeechRightSpeechNoiseLeft:
                case SignalType.AutoSenseFreeFieldMicrophone:
                case SignalType.FreeFieldDualMicrophone:
                    return "Speech";
                case SignalType.SpeechNoise:
                    return "SpeechNoise";
                case SignalType.SpeechNoiseTenSecondsIltass1:
                    return "SpeechNoiseILTASS";
                case SignalType.TenNoise:
                    return "TenNoise";
                default:
                    return "OFF";
            }
        }

        /// <summary>
        /// Walks the hardware signals in order. A FreeField entry expands into one test signal per
        /// supported microphone input, every other signal is mapped back and kept unless it maps to
        /// Off, and WhiteNoise is followed by WhiteNoiseMasking. Duplicates are not removed, so two
        /// hardware signals that map to the same test type both appear.
        /// </summary>
        public static IEnumerable<SignalType> GetSupportedSignalTypes(IEnumerable<HardwareControl.Hardware.SignalType> supportedSignals, 
            IEnumerable<MicrophoneInput> supportedInputs)
        {
            foreach (var signal in supportedSignals)
            {
                if (signal == HardwareControl.Hardware.SignalType.FreeField)
                {
                    // Air and bone microphones also come only from this expansion, so without a
                    // FreeField hardware signal no microphone type is offered; for example, inputs
                    // Free1 and Bone give FreeFieldMicrophone1 and BoneMicrophone.
                    foreach (var input in supportedInputs)
                    {
                        var type = GetSignal(input);
                        if (type != SignalType.Off)
                            yield return type;
                    }
                    continue;
                }
                var microphoneSignal = GetSignal(signal);
                if (microphoneSignal != SignalType.Off)
                {
                    yield return microphoneSignal;
                    if (microphoneSignal == SignalType.WhiteNoise)
                    {
                        yield return SignalType.WhiteNoiseMasking;
                    }
                }
            }
            // ILTASS and TEN noise are added from their own availability checks rather than from
            // the hardware list. Off is always yielded last, so the result is never empty, even
            // when both inputs are empty.
            if (IltassData.IsSupported)
            {
                yield return SignalType.SpeechNoiseTenSecondsIltass1;
            }
            if (TenNoiseFiles.TenNoiseSupported)
                yield return SignalType.TenNoise;
            yield return SignalType.Off;
        }
    }
}
