/*
 * Wraps a Tone measurement in a fixed frequency grid of thresholds. The grid is first filled with
 * placeholder thresholds for the default frequencies, plus the high ones when asked, and then the
 * model's measured thresholds replace placeholders at matching frequencies. The collection view
 * model later calls UpdateThresholdFrequencyAvailabilities with its device view model to mark
 * which grid points the device supports.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ToneAudiometryViewModel : EarMeasurementViewModel
    {
        public ToneAudiometryViewModel(Tone toneAudiometry, bool addHighFrequencies)
            : this(addHighFrequencies)
        {
            Model = toneAudiometry;
            // This runs after the chained constructor, so the grid already exists when measured
            // values are placed into it.
            ReplaceExistingThresholds(Model);
        }

        public List<ThresholdViewModel> Thresholds { get; } = new List<ThresholdViewModel>();

        internal ToneAudiometryViewModel(bool addHighFrequencies)
        {
            // Placeholder thresholds carry only a frequency, so their intensities are null.
            Thresholds.AddRange(AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new ThresholdViewModel(new Threshold { Frequency = f })));
            if (addHighFrequencies)
            {
                Thresholds.AddRange(AudiometryDeviceSettingsViewModel.DefaultHighFrequencies.Select(f => new ThresholdViewModel(new Threshold { Frequency = f })));
            }
        }

        private Tone Model { get; }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Tone;

        public override EarSide EarSide => Model.EarSide;

        public virtual ConductionTypes ConductionType => Model.ConductionTypes;

        public virtual ThresholdMethodEnum ThresholdMethod => Model.ThresholdMethod;

        public virtual SubMeasurementTypesEnum SubMeasurementType => Model.MeasurementType;

        public virtual ConditionEnum Condition => Model.Condition.GetValueOrDefault();

        public virtual bool HasMask => Thresholds.Any(t => t.HasMask);

        /// <summary>
        /// This is decided from the threshold list itself, not from a stored flag.
        /// </summary>
        public virtual bool HasHighFrequencies => Thresholds.HasHighFrequencies();

        public override IEnumerable<RichString> MeasurementInfo
        {
            get
            {
                if (ThresholdMethod == ThresholdMethodEnum.WeberHotBox)
                {
                    yield return
                        LanguageReader.Instance.GetString(StringIDEnum.IDS_PTA_WEBER_PROVISIONAL).ToRichString();
                }
            }
        }

        internal void ReplaceExistingThresholds(Tone toneAudiometry)
        {
            // Model thresholds whose frequency is not in the grid are dropped; if the model holds
            // two thresholds at the same frequency, the later one overwrites the earlier.
            foreach (var threshold in toneAudiometry.Thresholds) 
            {
                var index = Thresholds.FindIndex(t => t.Frequency == threshold.Frequency);
                if (-1 != index)
                {
                    Thresholds[index] = new ThresholdViewModel(threshold);
                }
            }
        }

        internal void UpdateThresholdFrequencyAvailabilities(AudiometryDeviceViewModel deviceViewModel)
        {
            foreach (var thresholdViewModel in Thresholds)
            {
                // The high-frequency flag is recomputed for each threshold but is the same for the
                // whole list; conduction type and threshold method also take part in the check.
                thresholdViewModel.IsFrequencyAvailable = deviceViewModel.SettingsViewModel.IsFrequencyAvailable(
                    thresholdViewModel.Frequency, Thresholds.HasHighFrequencies(), ConductionType, ThresholdMethod);
            }
        }
    }
}
