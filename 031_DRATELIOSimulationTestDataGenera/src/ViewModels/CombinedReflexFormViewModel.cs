namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <summary>
    /// The shared reflex settings of both ears: one ipsilateral and one contralateral reflex form that the others follow.
    /// </summary>
    public class CombinedReflexFormViewModel
    {
        public CombinedReflexFormViewModel(ReflexFormViewModel ipsiFormViewModel, ReflexFormViewModel contraFormViewModel)
        {
            IpsiFormViewModel = ipsiFormViewModel;
            ContraFormViewModel = contraFormViewModel;
        }

        public ReflexFormViewModel IpsiFormViewModel { get; }

        public ReflexFormViewModel ContraFormViewModel { get; }
    }
}
