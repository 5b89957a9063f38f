/*
 * Placeholder SISI view model for an ear without data. It uses the base parameterless constructor,
 * so it still lists one empty result per default frequency, while EarSide and ConductionType come
 * from its own fields instead of a model.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class NullSisiAudiometryViewModel : SisiAudiometryViewModel
    {
        /// <summary>
        /// The base has no model here. The overrides below are needed because the base EarSide and
        /// ConductionType read from that model.
        /// </summary>
        NullSisiAudiometryViewModel(EarSide earSide, ConductionTypes conductionType)
        {
            EarSide = earSide;
            ConductionType = conductionType;
        }

        public override EarSide EarSide { get; }
        public override bool HasData => false;
        public override ConductionTypes ConductionType { get; }

        public static NullSisiAudiometryViewModel CreateOpposite(SisiAudiometryViewModel otherAudiometryViewModel)
        {
            var earSide = otherAudiometryViewModel.EarSide.ToOpposite();
            return new NullSisiAudiometryViewModel(earSide, otherAudiometryViewModel.ConductionType);
        }

        /// <summary>
        /// Air is the default transducer when the caller gives none.
        /// </summary>
        public static NullSisiAudiometryViewModel Create(EarSide earSide, ConductionTypes conductionType = ConductionTypes.Air)
        {
            return new NullSisiAudiometryViewModel(earSide, conductionType);
        }
    }
}
