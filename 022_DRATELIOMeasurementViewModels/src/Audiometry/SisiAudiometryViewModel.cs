/*
 * Shows SISI test results for one ear as a fixed grid of the default frequencies. The
 * parameterless constructor fills one empty result per default frequency. The model constructor
 * then swaps in the measured results whose frequencies match. UpdateResultFrequencyAvailabilities
 * later marks which frequencies the device supports, unless the data was generated, in which case
 * all are marked available.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class SisiAudiometryViewModel : EarMeasurementViewModel
    {
        public SisiAudiometryViewModel(Sisi sisiAudiometry, bool isGeneratedTestData = false)
            : this()
        {
            this.Model = sisiAudiometry;
            ReplaceExistingResults(this.Model);

            if (isGeneratedTestData)
            {
                this.Results.ForEach(r => r.IsFrequencyAvailable = true);
            }
        }

        /// <summary>
        /// The property initializer runs inside the parameterless constructor before its body, so
        /// the list exists when the defaults are added.
        /// </summary>
        public List<ResultViewModel> Results { get; } = new List<ResultViewModel>();

        /// <summary>
        /// Results follow the order of DefaultFrequencies, and that order stays fixed because later
        /// steps only replace items.
        /// </summary>
        internal SisiAudiometryViewModel()
        {
            this.Results.AddRange(AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new ResultViewModel(new Result()
            {
                Frequency = f
            })));
        }

        Sisi Model { get; }
        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Sisi;
        public override EarSide EarSide => this.Model.EarSide;
        public virtual ConductionTypes ConductionType => this.Model.ConductionTypes;
        public System.Windows.Media.Brush EarSideBrush => EarSideBrushes.Get(this.EarSide, false);
        public string LocalizedLevelLabel => LanguageReader.Instance.GetString(StringIDEnum.Item30);
        public string LocalizedUnitDecibelsHearingLevel => LanguageReader.Instance.GetString(StringIDEnum.Item364);
        public string LocalizedResultLabel => LanguageReader.Instance.GetString(StringIDEnum.Item44);
        public string LocalizedUnitPercent => LanguageReader.Instance.GetString(StringIDEnum.Item201);
        public string LocalizedUnitHz => LanguageReader.Instance.GetString(StringIDEnum.Item369);

        /// <summary>
        /// A measured result replaces the placeholder with the same frequency. Results at
        /// frequencies outside the defaults are dropped. If two results share a frequency, the
        /// later one wins.
        /// </summary>
        internal void ReplaceExistingResults(Sisi sisiAudiometry)
        {
            foreach(var result in sisiAudiometry.Results)
            {
                var resultsIndex = this.Results.FindIndex(t => (t.Frequency == result.Frequency));

                if (-1 == resultsIndex)
                {
                    continue;
                }

                this.Results[resultsIndex] = new ResultViewModel(result);
            }
        }

        /// <summary>
        /// Builds a new device view model on each call and sets the availability flag of every
        /// result from the device's SISI frequency check.
        /// </summary>
        internal void UpdateResultFrequencyAvailabilities(DeviceViewModel deviceViewModel)
        {
            var audiometryDeviceViewModel = new AudiometryDeviceViewModel(deviceViewModel, this.MeasurementType, this.EarSide);
            this.Results.ForEach(r => r.IsFrequencyAvailable = audiometryDeviceViewModel.SettingsViewModel.IsSisiFrequencyAvailable(r.Frequency));
        }
    }
}
