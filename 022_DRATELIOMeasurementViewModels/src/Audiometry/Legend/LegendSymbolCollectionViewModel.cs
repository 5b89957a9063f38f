/*
 * Builds the legend's symbol lists for two sides and for binaural use, together with their
 * localized headers, using a LegendSymbolViewModelCreator for the given measurement type. The
 * ShowEarSidesInterchanged setting decides which ear feeds the Rhs list and which feeds the Lhs
 * list. The actualEarSide argument then picks one side's header and symbols as the Actual ones.
 * Every property is assigned in the constructor and has no setter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry.Legend
{
    public class LegendSymbolCollectionViewModel : BaseViewModel
    {

        public LegendSymbolCollectionViewModel(AudiometryDeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType, EarSide actualEarSide)
        {
            LegendSymbolViewModelCreator legendSymbolViewModelCreator = new LegendSymbolViewModelCreator(deviceViewModel, measurementType);

            var rhsIsActual = deviceViewModel.SettingsViewModel.ShowEarSidesInterchanged;
            var leftEarSide = rhsIsActual ? EarSide.Right : EarSide.Left;
            RhsHeader = LanguageReader.Instance.GetString(rhsIsActual ? StringIDEnum.IDS_MIRROR_IMAGE_OR_SIDE_RIGHT_EAR : StringIDEnum.IDS_SIDE_RIGHT_EAR);
            LhsHeader = LanguageReader.Instance.GetString(rhsIsActual ? StringIDEnum.IDS_SIDE_RIGHT_EAR : StringIDEnum.IDS_MIRROR_IMAGE_OR_SIDE_RIGHT_EAR);

            BinauralHeader = LanguageReader.Instance.GetString(StringIDEnum.Common_Binaural);

            // For these three measurement types HasBinauralLegendSymbols keeps its default of
            // false, so the binaural list stays empty whatever the device supports.
            if (MeasurementTypeEnum.FastLevel != measurementType &&
                MeasurementTypeEnum.ContinuousCheck != measurementType &&
                MeasurementTypeEnum.FourFrequency != measurementType)
            {
                HasBinauralLegendSymbols = deviceViewModel.InformationViewModel.IsAudiometryBinauralSupported;
            }

            // The creator returns lazy iterators, so each enumeration of these properties builds
            // new LegendSymbolViewModel instances rather than reusing one set.
            RhsLegendSymbolViewModels = legendSymbolViewModelCreator.GetLegendSymbolViewModels(leftEarSide);
            LhsLegendSymbolViewModels = legendSymbolViewModelCreator.GetLegendSymbolViewModels(leftEarSide.ToOpposite());
            BinauralLegendSymbolViewModels = HasBinauralLegendSymbols ? legendSymbolViewModelCreator.GetLegendSymbolViewModels(EarSide.Binaural) : Enumerable.Empty<LegendSymbolViewModel>();

            if (HasBinauralLegendSymbols)
            {
                // Zip stops at the shorter list. With, say, 7 ear-side symbols and 5 binaural
                // ones, only 5 combined entries appear, and the last 2 ear-side symbols are
                // dropped.
                ActualLegendSymbolViewModels = (leftEarSide == actualEarSide ? RhsLegendSymbolViewModels : LhsLegendSymbolViewModels).Zip(BinauralLegendSymbolViewModels, ((vm1, vm2) => new CombinedLegendSymbolViewModel(vm1, vm2)));
            }
            else
            {
                ActualLegendSymbolViewModels = (leftEarSide == actualEarSide ? RhsLegendSymbolViewModels : LhsLegendSymbolViewModels);
            }

            // Uses the same comparison as the symbol choice above, so the header always matches
            // the side whose symbols were picked.
            ActualHeader = leftEarSide == actualEarSide ? RhsHeader : LhsHeader;
        }

        public string RhsHeader { get; }

        public string LhsHeader { get; }

        public string ActualHeader { get; }

        public string BinauralHeader { get; }

        public bool HasBinauralLegendSymbols { get; }

        public IEnumerable<LegendSymbolViewModel> RhsLegendSymbolViewModels { get; }

        public IEnumerable<LegendSymbolViewModel> LhsLegendSymbolViewModels { get; }

        public IEnumerable<object> ActualLegendSymbolViewModels { get; }

        public IEnumerable<LegendSymbolViewModel> BinauralLegendSymbolViewModels { get; }
    }
}
