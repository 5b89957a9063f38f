/*
 * Collects the tone decay records of one ear, filtering the given list by ear side once at
 * construction; the view model reports data only when at least one record matched.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ToneDecayAudiometryViewModel : EarMeasurementViewModel
    {
        public ToneDecayAudiometryViewModel(EarSide earSide, IEnumerable<ToneDecay> toneDecays)
        {
            EarSide = earSide;
            // ToArray takes a snapshot, so later changes to the source sequence do not appear
            // here.
            Models = toneDecays.Where(t => earSide == t.EarSide).ToArray();
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.ToneDecay;

        public override EarSide EarSide { get; }

        public override bool HasData => Models.Any();

        public ToneDecay[] Models { get; }
    }
}
