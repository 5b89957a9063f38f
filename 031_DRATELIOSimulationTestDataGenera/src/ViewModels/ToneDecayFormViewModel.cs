using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <seealso cref="DRATELIO.Simulation.TestDataGenerator.ViewModels.FormViewModel" />
    public class ToneDecayFormViewModel : FormViewModel
    {
        public ToneDecayFormViewModel(EarSide earSide)
        {
            Models = new ObservableCollection<ToneDecayTableViewModel>();
            EarSide = earSide;
        }

        /// <summary>
        /// Gets or sets the available air frequencies.
        /// </summary>
        /// <value>
        /// The available air frequencies.
        /// </value>
        protected int[] AvailableAirFrequencies { get; set; }

        /// <summary>
        /// Gets the models.
        /// </summary>
        /// <value>
        /// The models.
        /// </value>
        public ObservableCollection<ToneDecayTableViewModel> Models { get; }

        /// <summary>
        /// Gets the ear side.
        /// </summary>
        /// <value>
        /// The ear side.
        /// </value>
        public sealed override EarSide EarSide { get; set; }

        /// <summary>
        /// Gets a value indicating whether [show ear sides interchanged].
        /// </summary>
        /// <value>
        /// <c>null</c> if [show ear sides interchanged] contains no value, <c>true</c> if [show ear sides interchanged]; otherwise, <c>false</c>.
        /// </value>
        public override bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// Gets or sets the increment.
        /// </summary>
        /// <value>
        /// The increment.
        /// </value>
        public int Increment { get; set; }

        /// <summary>
        /// Gets the update table command.
        /// </summary>
        /// <value>
        /// The update table command.
        /// </value>
        public ICommand UpdateTableCommand => new SimpleCommand(() => true, UpdateTable);

        /// <summary>
        /// Updates the table.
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

        /// <summary>
        /// Clears the table.
        /// </summary>
        public void ClearTable()
        {
            FormIsEnabled = false;
            Models.Clear();
        }

        /// <summary>
        /// Loads the models.
        /// </summary>
        /// <param name="measurements">The measurements.</param>
        public void LoadModels(IEnumerable<ToneDecay> measurements)
        {
            Models.Clear();
            Models.AddRange(GetToneDecayTableViewModels(measurements));
            FormIsEnabled = true;
        }

        /// <summary>
        /// Gets the tone decay table view models.
        /// </summary>
        /// <param name="measurements">The measurements.</param>
        /// <returns></returns>
        public IEnumerable<ToneDecayTableViewModel> GetToneDecayTableViewModels(IEnumerable<ToneDecay> measurements) => measurements.Select(toneDecay => new ToneDecayTableViewModel(toneDecay));

        /// <summary>
        /// Rebuilds the table from the current frequencies and increment.
        /// </summary>
        protected void Update()
        {
            Models.Clear();
            Models.AddRange(GetToneDecayTableViewModels(CreateMeasurements(AvailableAirFrequencies, Increment)));
        }

        /// <summary>
        /// Properties the changed.
        /// </summary>
        /// <param name="availableAirFrequencies">The available air frequencies.</param>
        /// <param name="increment">The increment.</param>
        public void PropertiesChanged(int[] availableAirFrequencies, int increment)
        {
            AvailableAirFrequencies = availableAirFrequencies;
            Increment = increment;
        }

        /// <summary>
        /// Creates the measurements.
        /// </summary>
        /// <param name="frequencies">The frequencies.</param>
        /// <param name="increment">The increment.</param>
        /// <returns></returns>
        private IEnumerable<ToneDecay> CreateMeasurements(IEnumerable<int> frequencies, int increment)
            => ToneDecayGenerator.Create(EarSide, frequencies, increment, ShowEarSidesInterchanged.GetValueOrDefault());

        /// <summary>
        /// Resets this instace.
        /// </summary>
        public void Reset() => FormIsEnabled = true;
    }
}
