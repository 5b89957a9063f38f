using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device.AudiometryDevices;
using DRATELIO.Common.TestData.Device.AudiometryDevices.Settings;
using DRATELIO.Common.TestData.Device.Speakers;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Settings;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Device.AudiometryDevices;
using DRATELIO.MeasurementViewModels.Device.AudiometryDevices.Settings;
using DRATELIO.MeasurementViewModels.Device.Speakers;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ToneDecayAudiometryViewModel : EarMeasurementViewModel
    {
        public ToneDecayAudiometryViewModel(EarSide earSide, IEnumerable<ToneDecay> toneDecays)
        {
            EarSide = earSide;
            Models = toneDecays.Where(t => earSide == t.EarSide).ToArray();
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.ToneDecay;

        public override EarSide EarSide { get; }

        public override bool HasData => Models.Any();

        public ToneDecay[] Models { get; }
    }
}
