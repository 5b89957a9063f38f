/*
 * Builds a Langenbeck audiometry result for one ear and exposes it as a
 * ToneAudiometryCollectionViewModel for display. Reset supplies the device information and enables
 * the form, and the two internal Update overloads store the display, symbol set, transducer and
 * frequency settings before regenerating the model through LangenbeckGenerator. Each rebuild
 * replaces ToneAudiometryCollectionViewModel and raises a change for DataViewModel so bindings see
 * the new instance. ClearTable swaps in a model with no thresholds and disables the form, while
 * LoadModel shows a given result instead of a generated one.
 */
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class LangenbeckFormViewModel : FormViewModel
    {
        public LangenbeckFormViewModel(EarSide earSide)
        {
            Model = new Langenbeck {EarSide = earSide};

            EarSide = earSide;
        }

        /// <summary>
        /// A new command is created on every read, and it can always execute.
        /// </summary>
        public ICommand UpdateTableCommand =>
            new SimpleCommand(() => true, UpdateTable);


        /// <summary>
        /// An enabled form regenerates the model from the stored settings; a disabled one is
        /// cleared, which keeps it disabled.
        /// </summary>
        public void UpdateTable()
        {
            if (FormIsEnabled)
            {
                Update();
            }
            else
            {
                ClearTable();
            }
        }

        protected void Update()
        {
            if (!FormIsEnabled)return;

            UpdateModel();

            UpdateCollectionViewModel(new ToneAudiometryViewModel(Model, false));
        }

        internal void ClearTable()
        {
            // The empty model has no thresholds but keeps the current EarSide.
            UpdateModel(createEmpty: true);

            UpdateCollectionViewModel(new ToneAudiometryViewModel(Model, false));

            FormIsEnabled = false;
        }

        public ToneAudiometryCollectionViewModel ToneAudiometryCollectionViewModel { get; private set; }
        protected DeviceInformation DeviceInformation { get; private set; }

        private void UpdateCollectionViewModel(ToneAudiometryViewModel viewModel)
        {
            ToneAudiometryCollectionViewModel = new ToneAudiometryCollectionViewModel(
                new[] { viewModel},
                new PureToneAverages(),
                DeviceInformation,
                MeasurementTypeEnum.Langenbeck,
                showAirConductionMask: false,
                showBoneConductionMask: false,
                showInsertPhonesConductionMask: false,
                showHighFrequencies: false,
                earSide: EarSide);

            // DataViewModel is a computed alias of ToneAudiometryCollectionViewModel, so its
            // change has to be raised here for the new instance to reach the view.
            OnPropertyChanged(nameof(DataViewModel));
        }

        public object DataViewModel => ToneAudiometryCollectionViewModel;

        internal Langenbeck Model { get; private set; }

        public override EarSide EarSide { get; set; }

        public override bool? ShowEarSidesInterchanged { get; set; }

        public void Reset(DeviceInformation deviceInformation)
        {
            // DeviceInformation stays null until this is called, and every collection rebuild
            // passes along whatever value is stored here.
            DeviceInformation = deviceInformation;

            FormIsEnabled = true;
        }


        protected DisplayTypeEnum DisplayType { get; private set; }
        protected AudiogramSymbolSetEnum SymbolSet { get; private set; }
        protected TransducerType Transducer { get; private set; }

        internal void Update(DisplayTypeEnum displayType,
                             AudiogramSymbolSetEnum symbolSet,
                             TransducerType transducer)
        {
            DisplayType = displayType;
            SymbolSet = symbolSet;
            Transducer = transducer;

            Update();
        }

        /// <summary>
        /// The frequencies are stored even while the form is disabled, so a later enabled Update
        /// uses them.
        /// </summary>
        internal void Update(int[] availableFrequencies)
        {

            AvailableFrequencies = availableFrequencies;

            Update();
        }

        public void LoadModel(Langenbeck langenbeck)
        {
            // A null result clears the table, which disables the form, but the line after this
            // branch enables it again in both cases.
            if (langenbeck == null)
            {
                ClearTable();
            }
            else
            {
                Model = langenbeck;
                UpdateCollectionViewModel(new ToneAudiometryViewModel(Model, false));
            }

            FormIsEnabled = true;
        }

        protected int[] AvailableFrequencies { get; private set; }

        private void UpdateModel(bool createEmpty = false)
        {
            if (createEmpty)
            {
                Model = new Langenbeck
                {
                    Thresholds = new Threshold[] { },
                    EarSide = EarSide
                };
            }
            else
            {
                // A null ShowEarSidesInterchanged is passed as false, and the conduction and input
                // types are always their default values.
                Model = LangenbeckGenerator.GetLangenbeck(
                    EarSide,
                    DisplayType,
                    default(ConductionTypes),
                    default(InputTypesEnum),
                    SymbolSet,
                    ShowEarSidesInterchanged??false,
                    Transducer,
                    AvailableFrequencies);
            }
        }

    }
}
