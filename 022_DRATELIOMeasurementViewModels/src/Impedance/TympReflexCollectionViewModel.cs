/*
 * Pairs one tympanogram view model with the reflex view models and the ipsi and contra visibility
 * flags that the base collection takes, and reports the combined tympanometry-with-reflexes
 * measurement type.
 */
using System.Collections.Generic;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public class TympReflexCollectionViewModel : ImpedanceCollectionViewModel
    {
        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.TYMPANOMETRY_WITH_REFLEXES;

        public TympanogramViewModel TympanometryViewModel { get; }

        public TympReflexCollectionViewModel(TympanogramViewModel tympanometryViewModel, IEnumerable<ImpedanceViewModel> reflexViewModels, bool showIpsiReflexes, bool showContraReflexes)
            : base(reflexViewModels, showIpsiReflexes, showContraReflexes)
        {
            // Stored as given, with no null check.
            TympanometryViewModel = tympanometryViewModel;
        }
    }
}
