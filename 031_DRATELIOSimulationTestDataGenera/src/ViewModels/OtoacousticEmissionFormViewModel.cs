/*
 * Holds one generated otoacoustic emission measurement and the view model that displays it.
 * GenerateModel remembers its settings, builds data for the current EarSide through
 * OaeDataGenerator, and passes the data to Load. While the form is enabled, Load keeps the data as
 * Model. While it is disabled, Load shows the result of NullOaeViewModel.CreateOpposite and sets
 * Model to null.
 */
using System.Windows.Input;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.MeasurementViewModels.Oae;
using DRATELIO.Simulation.TestDataGenerator.Class.Oae;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class OtoacousticEmissionFormViewModel : FormViewModel
    {
        /// <summary>
        /// Kept so that UpdateTableCommand can regenerate with the same settings; it is null until
        /// GenerateModel first runs.
        /// </summary>
        private CustomOaeSettings m_lastSettings;

        public OtoacousticEmissionFormViewModel()
        {
            FormIsEnabled = true;
        }

        public override EarSide EarSide { get; set; }
        public override bool? ShowEarSidesInterchanged { get; set; }
        public string ProtocolName => OaeViewModel?.ProtocolName;
        public OaeViewModel OaeViewModel { get; private set; }
        internal OtoacousticEmission Model { get; private set; }
        public ICommand UpdateTableCommand { get => new SimpleCommand(() => true, UpdateTable); }
        
        public void Load(OtoacousticEmission otoacousticEmission)
        {
            if (FormIsEnabled)
            {
                Model = otoacousticEmission;
                OaeViewModel = new OaeViewModel(Model);
            }
            else
            {
                // With null input, the previous OaeViewModel is what gets passed to
                // CreateOpposite.
                if (otoacousticEmission != null)
                {
                    OaeViewModel = new OaeViewModel(otoacousticEmission);
                }

                OaeViewModel = NullOaeViewModel.CreateOpposite(OaeViewModel);
                OnPropertyChanged(nameof(OaeViewModel));

                Model = null;
            }

            OnPropertyChanged(nameof(OaeViewModel));
            OnPropertyChanged(nameof(ProtocolName));
        }

        private void UpdateTable()
        {
            // Regenerates with the last settings if the form is enabled; otherwise Load(null)
            // takes the disabled branch.
            if (FormIsEnabled)
            {
                GenerateModel(m_lastSettings);
            }
            else
            {
                Load(null);
            }
        }

        public void GenerateModel(CustomOaeSettings customSettings)
        {
            m_lastSettings = customSettings;
            Load(OaeDataGenerator.CreateData(EarSide, customSettings));
        }
    }
}
