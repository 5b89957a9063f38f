/*
 * Wraps one SISI result (frequency, intensity, percentage) with display strings. A missing
 * intensity empties both the intensity and percentage texts.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ResultViewModel : BaseViewModel
    {
        public ResultViewModel(Result result)
        {
            this.Model = result;
        }

        Result Model { get; }
        public int Frequency => this.Model.Frequency;
        public string LocalizedFrequency => this.Frequency.ToKSuffixNumberString();
        /// <summary>
        /// Set by the owning SISI view model from the device settings or for generated test data.
        /// </summary>
        public bool IsFrequencyAvailable { get; internal set; }
        /// <summary>
        /// A null intensity gives 1000 here, while the display text below is empty.
        /// </summary>
        public int Intensity => this.Model.Intensity ?? 1000;
        public string LocalizedIntensity => this.Model.Intensity?.ToString() ?? string.Empty;
        public int Percentage => this.Model.Percentage;
        /// <summary>
        /// The percentage text is hidden whenever intensity is null, even though Percentage still
        /// returns the stored number.
        /// </summary>
        public string LocalizedPercentage => this.Model.Intensity == null ? string.Empty : this.Model.Percentage.ToString();
    }
}
