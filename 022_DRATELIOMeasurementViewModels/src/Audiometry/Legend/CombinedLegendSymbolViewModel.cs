/*
 * Pairs one ear-side legend symbol with the binaural symbol at the same position, as built by the
 * Zip in LegendSymbolCollectionViewModel.
 */
namespace DRATELIO.MeasurementViewModels.Audiometry.Legend
{
    public class CombinedLegendSymbolViewModel
    {
        public CombinedLegendSymbolViewModel(LegendSymbolViewModel actualSymbolViewModel, LegendSymbolViewModel binauralSymbolViewModel)
        {
            ActualSymbolViewModel = actualSymbolViewModel;
            BinauralSymbolViewModel = binauralSymbolViewModel;
        }

        public LegendSymbolViewModel ActualSymbolViewModel { get; }

        public LegendSymbolViewModel BinauralSymbolViewModel { get; }
    }
}
