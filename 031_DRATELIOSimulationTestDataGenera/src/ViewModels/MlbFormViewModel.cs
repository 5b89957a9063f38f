/*
 * Generates and shows a table of Mlb measurements for one ear. PropertiesChanged stores the
 * frequencies, the pair count and the measurement count, then calls UpdateTable. UpdateTable
 * regenerates the rows through MlbGenerator while FormIsEnabled is true and clears them otherwise.
 * Each Mlb is wrapped in an MlbTableViewModel in Models. LoadModels shows given measurements
 * instead and re-enables the form.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class MlbFormViewModel : FormViewModel
    {
        public MlbFormViewModel(EarSide earSide)
        {
            EarSide = earSide;
        }

        /// <summary>
        /// Liste mit <see cref="MlbTableViewModel"/> für das UI
        /// </summary>
        public ObservableCollection<MlbTableViewModel> Models { get; } = new ObservableCollection<MlbTableViewModel>();

        /// <summary>
        /// Sealed, so the assignment in the constructor cannot reach an override in a derived
        /// class.
        /// </summary>
        public sealed override EarSide EarSide { get; set; }
        public override bool? ShowEarSidesInterchanged { get; set; }
        protected int[] AvailableAirFrequencies { get; set; }
        protected int PairCount { get; set; }
        /// <summary>
        /// Returns a new command on every read; it can always execute.
        /// </summary>
        public ICommand UpdateTableCommand { get => new SimpleCommand(() => true, UpdateTable); }

        protected int MeasurementCount { get; private set; }

        public void LoadModels(IEnumerable<Mlb> measurements)
        {
            Models.Clear();
            Models.AddRange(GetMlbTableViewModels(measurements));

            // Loading external data turns the form back on after an earlier ClearTable.
            FormIsEnabled = true;
        }

        protected IEnumerable<MlbTableViewModel> GetMlbTableViewModels(IEnumerable<Mlb> measurements)
        {
            // Select is lazy, so a fresh MlbTableViewModel is created for each Mlb every time the
            // sequence is enumerated.
            return measurements.Select(mlb => new MlbTableViewModel(mlb));
        }

        /// <summary>
        /// Setzt alle Eneschaften für die Generierung von <see cref="Mlb"/>
        /// </summary>
        /// <param name="frequencies"></param>
        /// <param name="pairCount"></param>
        /// <param name="measurementCount"></param>
        public void PropertiesChanged(int[] frequencies, int pairCount, int measurementCount)
        {
            AvailableAirFrequencies = frequencies;
            PairCount = pairCount;
            MeasurementCount = measurementCount;

            // Regenerates immediately, or clears the table if the form is disabled.
            UpdateTable();
        }

        internal void UpdateTable()
        {
            if (FormIsEnabled)
            {
                Update();
            }
            else
            {
                // ClearTable also sets FormIsEnabled to false, so the form stays empty until Reset
                // or LoadModels turns it back on.
                ClearTable();
            }
        }

        /// <summary>
        /// Requires that PropertiesChanged has set AvailableAirFrequencies. A null
        /// ShowEarSidesInterchanged is passed as false, and the generator receives a copy of the
        /// frequency array.
        /// </summary>
        protected void Update()
        {
            Models.Clear();
            Models.AddRange(GetMlbTableViewModels(
                MlbGenerator.Create(EarSide, AvailableAirFrequencies.ToArray(), PairCount, MeasurementCount, ShowEarSidesInterchanged ?? false)));
        }

        public void ClearTable()
        {
            FormIsEnabled = false;
            Models.Clear();
        }

        /// <summary>
        /// Setzt den <see cref="MlbFormViewModel"/> auf ursprunglicher <see cref="FormIsEnabled"/> Zustand.
        /// </summary>
        public void Reset()
        {
            FormIsEnabled = true;
        }
    }
}
