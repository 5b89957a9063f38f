/*
 * Keeps four monitor levels, for signal and noise in tone tests and in speech tests, in one
 * dictionary filled from the settings when the model is built, and exposes each level through a
 * typed property.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using System.Collections.Generic;

namespace Dratelio.Paris.InterfaceTypes
{
    public class MonitorModel
    {
        #region Construction
        public MonitorModel()
        {
            IsDialogActive = false;
            // The settings are read only once, here, and their int values are copied into Levels.
            // Later changes to the settings do not reach an existing model.
            ISettings settings = new Settings(Region.International);

            Levels = new Dictionary<MonitorSignal, int>
            {
                { MonitorSignal.ToneTestSignal, settings.Tone.MonitorLevelTone },
                { MonitorSignal.ToneTestNoise, settings.Tone.MonitorLevelNoise },
                { MonitorSignal.SpeechTestSignal, settings.Speech.MonitorLevelSpeech },
                { MonitorSignal.SpeechTestNoise, settings.Speech.MonitorLevelNoise }
            };
        }
        #endregion

        #region Derived
        /// <summary>
        /// These properties read and write the dictionary directly, so internal code that changes
        /// Levels and callers using the properties see the same values. If a key were removed, both
        /// getter and setter would throw KeyNotFoundException.
        /// </summary>
        public int SignalLevelInTone { get => Levels[MonitorSignal.ToneTestSignal]; set => Levels[MonitorSignal.ToneTestSignal] = value; }
        public int NoiseLevelInTone { get => Levels[MonitorSignal.ToneTestNoise]; set => Levels[MonitorSignal.ToneTestNoise] = value; }

        public int SignalLevelInSpeech { get => Levels[MonitorSignal.SpeechTestSignal]; set => Levels[MonitorSignal.SpeechTestSignal] = value; }
        public int NoiseLevelInSpeech { get => Levels[MonitorSignal.SpeechTestNoise]; set => Levels[MonitorSignal.SpeechTestNoise] = value; }
        #endregion


        #region Fields
        public bool IsDialogActive;
        internal Dictionary<MonitorSignal, int> Levels;
        #endregion
    }
}
