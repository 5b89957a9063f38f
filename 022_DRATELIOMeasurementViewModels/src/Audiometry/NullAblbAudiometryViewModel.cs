/*
 * Placeholder ABLB view model for when no test exists. It reports no data, an empty frequency
 * label and an empty intensity-pair array, so views can bind without null checks.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using System;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class NullAblbAudiometryViewModel : AblbAudiometryViewModel
    {
        public NullAblbAudiometryViewModel(DeviceViewModel deviceViewModel) : base(deviceViewModel) { }
        public override string LocalizedFrequency { get { return String.Empty; } }
        public override IntensityPair[] IntensityPairs { get { return Array.Empty<IntensityPair>(); } }
        public override bool HasData => false;
    }
}
