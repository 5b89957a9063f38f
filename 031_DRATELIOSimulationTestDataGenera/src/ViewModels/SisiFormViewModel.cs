/*
 * Builds and shows a SISI audiometry table for one ear. Model holds the data and ViewModel wraps
 * it for display, and both are replaced whenever the table is regenerated, cleared or loaded.
 * While the form is enabled, UpdateTable regenerates the data through SisiGenerator from the ear
 * side, the transducer and the current frequency list; while it is disabled, it resets to an empty
 * table. AvailableFrequenciesChanged stores a new frequency list and refreshes straight away.
 */
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class SisiFormViewModel : FormViewModel
    {
        public SisiFormViewModel(EarSide earSide)
        {
            // Starts with an empty table for the given ear and with the form disabled.
            ClearTable(earSide);
        }

        public sealed override EarSide EarSide
        {
            get => Model.EarSide;
            set
            {
                Model.EarSide = value;
                OnPropertyChanged();
            }
        }

        public TransducerType Transducer
        {
            get => Model.Transducer;
            set
            {
                Model.Transducer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays null until AvailableFrequenciesChanged is first called.
        /// </summary>
        private int[] m_availableFrequencies;
        private SisiAudiometryViewModel m_viewModel;

        public SisiAudiometryViewModel ViewModel
        {
            get => m_viewModel;
            set
            {
                m_viewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new command is built on each read; it can always execute and runs UpdateTable.
        /// </summary>
        public ICommand UpdateTableCommand => new SimpleCommand(() => true, UpdateTable);

        public Sisi Model { get; private set; }

        public override bool? ShowEarSidesInterchanged { get; set; }

        internal void UpdateTable()
        {
            if (FormIsEnabled)
            {
                Update();
            }
            else
            {
                ClearTable(EarSide);
            }
        }

        private void Update()
        {
            // Takes the ear side from the current model and treats an unset interchange flag as
            // false.
            Model = SisiGenerator.Create(Model.EarSide, Transducer, m_availableFrequencies,
                ShowEarSidesInterchanged ?? false);
            ViewModel = new SisiAudiometryViewModel(Model, true);
        }

        internal void ClearTable(EarSide earSide)
        {
            // Clearing also sets the transducer to Undefined, so later regenerations use Undefined
            // until Transducer is set again.
            Model = SisiGenerator.CreateEmpty(earSide, TransducerType.Undefined);
            ViewModel = new SisiAudiometryViewModel(Model, true);
            FormIsEnabled = false;
        }

        public void LoadModel(Sisi sisi)
        {
            Model = sisi;
            ViewModel = new SisiAudiometryViewModel(Model, true);
            FormIsEnabled = true;
        }

        /// <summary>
        /// Sets the new Frequencies to show and updates table
        /// </summary>
        /// <param name="availableFrequencies">New Frequencies to show</param>
        public void AvailableFrequenciesChanged(int[] availableFrequencies)
        {
            m_availableFrequencies = availableFrequencies;
            UpdateTable();
        }

        /// <summary>
        /// Resets values of this controller to the default value
        /// </summary>
        /// <param name="deviceTypeViewModel"></param>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            // Enables the form without regenerating; the table changes on the next UpdateTable.
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            FormIsEnabled = true;
        }
    }
}
