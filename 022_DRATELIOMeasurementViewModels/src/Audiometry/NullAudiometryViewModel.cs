/*
 * Placeholder tone-test view model that carries only descriptive settings (ear, sub-type,
 * transducer, condition, threshold method, mask, high frequencies) and always reports HasData as
 * false. It can only be made through the static factories, because the constructor is private.
 * CreateOpposite fills the empty slot for the other ear of an existing test with the same
 * settings, so paired left/right displays still match.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class NullAudiometryViewModel : ToneAudiometryViewModel
    {
        /// <summary>
        /// highFrequencies is also passed to the base constructor, so the base is set up for the
        /// same frequency range that HasHighFrequencies reports.
        /// </summary>
        NullAudiometryViewModel(EarSide earSide, SubMeasurementTypesEnum subMeasurementType, ConductionTypes conductionType, ConditionEnum condition, ThresholdMethodEnum thresholdMethod, bool mask, bool highFrequencies)
            : base(highFrequencies)
        {
            EarSide = earSide;
            SubMeasurementType = subMeasurementType;
            ConductionType = conductionType;
            Condition = condition;
            ThresholdMethod = thresholdMethod;
            HasMask = mask;
            HasHighFrequencies = highFrequencies;
        }

        public override EarSide EarSide { get; }
        public override bool HasData => false;
        public override ConductionTypes ConductionType { get; }
        public override ConditionEnum Condition { get; }
        public override ThresholdMethodEnum ThresholdMethod { get; }
        public override bool HasMask { get; }
        public override bool HasHighFrequencies { get; }
        public override SubMeasurementTypesEnum SubMeasurementType { get; }
        
        /// <summary>
        /// Copies every setting from the given test except the ear side, which becomes the value
        /// returned by ToOpposite. The source must not be null, because its properties are read
        /// directly.
        /// </summary>
        public static NullAudiometryViewModel CreateOpposite(ToneAudiometryViewModel otherAudiometryViewModel)
        {
            var earSide = otherAudiometryViewModel.EarSide.ToOpposite();
            return new NullAudiometryViewModel(earSide, otherAudiometryViewModel.SubMeasurementType, otherAudiometryViewModel.ConductionType, otherAudiometryViewModel.Condition, otherAudiometryViewModel.ThresholdMethod, otherAudiometryViewModel.HasMask, otherAudiometryViewModel.HasHighFrequencies);
        }

        public static NullAudiometryViewModel Create(EarSide earSide, SubMeasurementTypesEnum subMeasurementType, ConductionTypes conductionType, ConditionEnum condition, ThresholdMethodEnum thresholdMethod, bool mask, bool highFrequencies)
        {
            return new NullAudiometryViewModel(earSide, subMeasurementType, conductionType, condition, thresholdMethod, mask, highFrequencies);
        }
    }
}
