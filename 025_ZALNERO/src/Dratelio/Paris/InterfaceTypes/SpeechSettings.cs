/*
 * Builds a speech audiometry settings object whose defaults depend on the region. The internal
 * constructor first gives every property a shared baseline, and then a switch overwrites only the
 * values that differ for a region. A region without a case keeps the baseline unchanged. The
 * parameterless constructor sets nothing and is meant for XML serialization, which fills the
 * properties afterwards. Range and string validation attributes declare the bounds that the
 * numeric and text values are expected to stay within.
 */
using System;
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
    /// <summary>
    /// This class represents the settings used for speech audiometry
    /// </summary>
    public class SpeechSettings : ISpeechSettings
    {
        /// <summary>
        /// Constructor for xml serialization
        /// </summary>
        public SpeechSettings() { }

        /// <summary>
        /// Constructor
        /// </summary>
        internal SpeechSettings(Region region)
        {
            // set default values
            DisplayMode = SpeechAudiometryDisplayMode.Diagram;
            // Plain enum values are assigned to AppLibEnum properties here, so AppLibEnum<T> must
            // accept an implicit conversion from T.
            DefaultSpeechTestType = SpeechTestType.SRT;
            NoiseType = SpeechNoiseType.Speech;
            RightEarDefaultSpeechSignalType = SpeechAudiometrySignal.Microphone;
            LeftEarDefaultSpeechSignalType = SpeechAudiometrySignal.Noise;
            DefaultSpeechTest = Paris.InterfaceTypes.DefaultSpeechTest.SpeechAudiometry;
            LevelUnit = AudiometryLevelUnit.HL;
            SpeechDefaultLevel = 30;
            AddPtaToSpeechDefaultLevel = false;
            NoiseDefaultLevel = 0;
            ResetToDefaultLevel = false;
            Filter = SimpleFilterType.AutoLinear;
            // The baseline wave test name is the empty string, not null. After the parameterless
            // constructor it stays null until deserialization sets it.
            DefaultWaveTest = "";
            // -1 is the lowest value its RangeValidation allows, so the baseline sits at the
            // bottom of the declared range.
            DefaultWaveGroupIndex = -1;
            MonitorLevelSpeech = 0;
            MonitorLevelNoise = 0;
            // Both calibration values start at 15, inside the declared -30 to 30 range. Only the
            // USA case changes one of them.
            InputCalibrationMic = 15;
            InputCalibrationAux = 15;


            // Properties not named in a case, such as NoiseType and
            // LeftEarDefaultSpeechSignalType, keep the baseline for every region. There is no
            // default case, so an unlisted region gets the baseline as it is.
            switch (region)
            {
                // Germany switches the level unit to SPL, lowers the speech default from 30 to 20
                // and turns on both PTA addition and the reset to the default level.
                case Region.Germany:
                    RightEarDefaultSpeechSignalType = SpeechAudiometrySignal.Aux1;
                    DefaultSpeechTest = Paris.InterfaceTypes.DefaultSpeechTest.Freiburger;
                    LevelUnit = AudiometryLevelUnit.SPL;
                    SpeechDefaultLevel = 20;
                    AddPtaToSpeechDefaultLevel = true;
                    ResetToDefaultLevel = true;
                    Filter = SimpleFilterType.EquivalentFreeField;
                    break;
                // USA keeps the speech level at 30 but raises noise to 30 and both monitor levels
                // to 50. It lowers only the microphone calibration to 5, so AUX stays at 15.
                case Region.USA:
                    DisplayMode = SpeechAudiometryDisplayMode.Table;
                    RightEarDefaultSpeechSignalType = SpeechAudiometrySignal.WavePrimary;
                    NoiseDefaultLevel = 30;
                    MonitorLevelSpeech = 50;
                    MonitorLevelNoise = 50;
                    InputCalibrationMic = 5;
                    break;
                // Japan keeps the HL unit and raises the speech default to 40 with PTA added.
                // Under the rule described on SpeechDefaultLevel, a PTA of 20 dB would then give a
                // presentation level of 60 dB.
                case Region.Japan:
                    DefaultSpeechTestType = SpeechTestType.WRS;
                    RightEarDefaultSpeechSignalType = SpeechAudiometrySignal.Aux1;
                    SpeechDefaultLevel = 40;
                    AddPtaToSpeechDefaultLevel = true;
                    ResetToDefaultLevel = true;
                    break;
            }
        }

        public AppLibEnum<SpeechAudiometryDisplayMode> DisplayMode { get; set; }

        public AppLibEnum<SpeechTestType> DefaultSpeechTestType { get; set; }

        public AppLibEnum<SpeechAudiometrySignal> RightEarDefaultSpeechSignalType { get; set; }

        public AppLibEnum<SpeechAudiometrySignal> LeftEarDefaultSpeechSignalType { get; set; }

        /// <summary>
        /// Sets the level of the monitor headphone for speech
        /// </summary>
        [RangeValidation(0,100,5)]
        public int MonitorLevelSpeech { get; set; }

        /// <summary>
        /// Sets the level of the monitor headphone for noise
        /// </summary>
        [RangeValidation(0, 100, 5)]
        public int MonitorLevelNoise { get; set; }

        /// <summary>
        /// Sets the input calibration value for the driven microphone for speech 
        /// displayed as XX dBa                                    
        /// </summary>
        [RangeValidation(-30, 30)]
        public int InputCalibrationMic { get; set; }
        
        /// <summary>
        /// Sets the input calibration value for AUX 2 and  AUX 3 for speech 
        /// displayed as XX dBa                                    
        /// </summary>
        [RangeValidation(-30, 30)]
        public int InputCalibrationAux { get; set; }
        
        public AppLibEnum<SpeechNoiseType> NoiseType { get; set; }
        
        /// <summary>
        /// In HL: sets the offset in dB relative to PTA. E.g. 30 dB when PTA is 20
        /// dB results in a presentation level of 50 dB.                                              
        /// In presentation level (SPL or HL): sets an absolute value for the presentation level. 
        /// </summary>
        [RangeValidation(-10, 50, 10)]
        public int SpeechDefaultLevel { get; set; }
        
        /// <summary>
        /// This is false in the baseline and set to true only by the Germany and Japan cases.
        /// </summary>
        public bool AddPtaToSpeechDefaultLevel { get; set; }
        
        /// <summary>
        /// In presentation level (SPL or HL): sets an absolute value for the noise level
        /// </summary>
        [RangeValidation(-10, 50, 10)]
        public int NoiseDefaultLevel { get; set; }

        public AppLibEnum<AudiometryLevelUnit> LevelUnit { get; set; }

        /// <summary>
        /// Name of the recorded tests for wave recording
        /// </summary>
        [StringValidation(Int32.MaxValue)]
        public string DefaultWaveTest { get; set; }

        /// <summary>
        /// List Index for the group where the recordings are saved
        /// </summary>
        [RangeValidation(-1, Int32.MaxValue)]
        public int DefaultWaveGroupIndex { get; set; }

        public AppLibEnum<SimpleFilterType> Filter { get; set; }

        public AppLibEnum<DefaultSpeechTest> DefaultSpeechTest { get; set; }

        /// <summary>
        /// As with AddPtaToSpeechDefaultLevel, only the Germany and Japan cases set this to true.
        /// </summary>
        public bool ResetToDefaultLevel { get; set; }
    }
}
