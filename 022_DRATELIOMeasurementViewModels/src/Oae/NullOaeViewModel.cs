/*
 * Builds OAE view models that carry settings but no measured values, for an ear without a
 * recording. CreateOpposite copies another view model's type, graph type, protocol, modified flag
 * and frequency list onto the opposite ear. Create builds a DP, automatic-protocol instance with
 * no frequencies.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.ViewModelsLib.Class;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Oae
{
    public class NullOaeViewModel : OaeViewModel
    {
        private NullOaeViewModel(EarSide earSide, OaeSimpleType type, InstrumentGraphType instrumentGraphType,
            OaeProtocolType protocolType, bool protocolModified, IEnumerable<double> frequencyValues) : base(
            earSide, type, instrumentGraphType, protocolType, protocolModified, frequencyValues)
        {
        }

        /// <summary>
        /// Overrides the model-based value, so LocalizedSnrForPass for these instances formats
        /// double.MaxValue.
        /// </summary>
        public override double PassSignalToNoiseRatio => double.MaxValue;

        /// <summary>
        /// The copied frequency values go through the protected base constructor, so each
        /// OaeFrequencyViewModel has a null model and every measured value on it reads null.
        /// </summary>
        public static NullOaeViewModel CreateOpposite(OaeViewModel otherOaeViewModel)
        {
            var opposite = EnumExtensions.ToOpposite(otherOaeViewModel.EarSide);

            return new NullOaeViewModel(opposite, otherOaeViewModel.OaeType, otherOaeViewModel.InstrumentGraphType,
                otherOaeViewModel.ProtocolType, otherOaeViewModel.IsProtocolModified,
                otherOaeViewModel.FrequencyValues);
        }

        /// <summary>
        /// With an empty frequency list, FrequencyValues, SnrColumnItems and both segment
        /// properties yield nothing.
        /// </summary>
        public static NullOaeViewModel Create(EarSide earSide, InstrumentGraphType instrumentGraphType)
        {
            return new NullOaeViewModel(earSide, OaeSimpleType.Dp, instrumentGraphType, OaeProtocolType.Automatic, false,
                Enumerable.Empty<double>());
        }
    }
}
