/*
 * Describes an audiometer's tone controls: the current frequency, level, ear, pulse type and
 * stimulus type. Its asynchronous setters report success as a bool, and further calls present,
 * accept and remove tones. Two events signal a change of the patient button and updated maximum
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IAudiometerController
    {
        event EventHandler<bool> PatientButtonPressedChanged;
        event EventHandler MaxLevelsChanged;

        IEnumerable<int> AvailableFrequencies { get; }
        /// <summary>
        /// Pairs each frequency with its maximum level.
        /// </summary>
        IEnumerable<(int frequency, double level)> MaxLevels { get; }

        int Frequency { get; }
        double Level { get; }
        EarSide EarSide { get; }
        PulseTypeEnum ToneType { get; }
        StimulusType StimulusType { get; }

        Task<bool> SetOutputEarSide(EarSide earSide);
        Task<bool> SetTone(int frequency, double level);
        Task<bool> SetToneType(PulseTypeEnum pulseType);
        Task<bool> SetStimulusType(StimulusType stimulusType);
        Task<bool> PresentTone(bool isOn, bool isInverse = true);
        void AcceptTone(bool wasHeard = true);
        void RemoveTone(int frequency, double level);
        void RemoveAllTones();
    }
}
