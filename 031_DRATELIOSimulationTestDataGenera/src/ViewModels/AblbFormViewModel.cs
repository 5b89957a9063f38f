/*
 * Manages the ABLB form: a list of per-frequency table view models that is either generated from
 * stored settings or loaded from given measurements. PropertiesChanged must run before
 * UpdateTable, because Update reads the frequencies and pair count it stores. Update makes one
 * generated measurement per frequency and wraps each in a table view model. UpdateTable rebuilds
 * the tables while the form is enabled, and otherwise clears them and disables the form.
 * LoadModels replaces the tables with the given measurements and enables the form.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
	/// <summary>
	/// Defines a form view model for the ABLB visualization.
	/// </summary>
	public class AblbFormViewModel : FormViewModel
	{
		#region Fields

        /// <summary>
        /// Stays null until PropertiesChanged sets it, and Update enumerates it, so a null value
        /// makes Select throw.
        /// </summary>
        private int[] m_availableAirFrequencies;

		#endregion

        #region Properties

        public SolidColorBrush HeaderBrush { get; } = EarSideBrushes.Both;

        public string Header { get; } = LanguageReader.Instance.GetString(StringIDEnum.SID_Heading_ABLB);

        public AblbFormViewModel()
        {
            Models = new ObservableCollection<AblbTableViewModel>();
            // The ear side is fixed to both sides, matching the header brush.
            EarSide = EarSide.Both;
        }

        public string LocalizedUnitHz
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.SID_Hz); }
        }

        protected int[] AvailableAirFrequencies
        {
            get => m_availableAirFrequencies;
            set
            {
                m_availableAirFrequencies = value;
                OnPropertyChanged("AvailableAirFrequencies");
            }
        }

        public ObservableCollection<AblbTableViewModel> Models { get; }

        public sealed override EarSide EarSide { get; set; }

        public override bool? ShowEarSidesInterchanged { get; set; }

        protected int IntensityPairCount { get; private set; }

        #endregion

        #region Command

        public ICommand UpdateTableCommand
        {
            // Each read returns a new command whose can-execute check is always true.
            get { return new SimpleCommand(() => true, UpdateTable); }
        }

		#endregion

        #region Methods

        public void UpdateTable()
        {
            if (FormIsEnabled)
                Update();
            else
                ClearTable();
        }

        public void ClearTable()
        {
            // After this, UpdateTable keeps clearing until LoadModels or Reset turns the form back
            // on.
            FormIsEnabled = false;
            Models.Clear();
        }

        public void LoadModels(IEnumerable<Ablb> measurements)
        {
            Models.Clear();
            Models.AddRange(GetAblbTableViewModels(measurements));
            FormIsEnabled = true;
        }

        public IEnumerable<AblbTableViewModel> GetAblbTableViewModels(IEnumerable<Ablb> measurements)
        {
            // The query is lazy, so the table view models are created only when AddRange
            // enumerates it.
            return measurements.Select(ablb => new AblbTableViewModel(ablb));
        }

        protected void Update()
        {
            Models.Clear();
            // Frequencies {500, 1000} with a pair count of 3 give two tables, each generated with
            // 3 passed as the pair count.
            Models.AddRange(GetAblbTableViewModels(CreateMeasurements(AvailableAirFrequencies, IntensityPairCount)));
        }

        public void PropertiesChanged(int[] availableAirFrequencies, int intensityPairCount)
        {
            // Only stores the values; the tables are rebuilt on the next UpdateTable call.
            AvailableAirFrequencies = availableAirFrequencies;
            IntensityPairCount = intensityPairCount;
        }

        private IEnumerable<Ablb> CreateMeasurements(IEnumerable<int> frequencies, int intensityPairCount)
        {
            // A null interchange setting is passed to the generator as false.
            return frequencies.Select(frequency => AblbGenerator.Create(frequency, intensityPairCount, ShowEarSidesInterchanged ?? false));
        }

        public void Reset()
        {
            FormIsEnabled = true;
        }

        #endregion
    }
}
