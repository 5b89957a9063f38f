/*
 * Connects a pair settings form to a left-ear MLB form and a right-ear MLB form, and moves MLB
 * audiometry between them and the test data. A settings change passes the frequency list, pair
 * count and measurement count to both ear forms at once. Load gathers every distinct frequency
 * across all threshold pairs, takes the pair count from the first model and the measurement count
 * from the ear with more models, then loads each ear's models. AddToTestData flattens the models
 * of the enabled ears. The interchange flag decides which ear form sits on each side.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class MlbViewModelProvider : TestViewModelProvider, ITabItem
    {
        #region Constructor

        public MlbViewModelProvider()
        {
            SettingsFormViewModel = new PairSettingsFormViewModel(5, false, true);
            // A single handler serves both ears, so a settings change always applies to both forms
            // together.
            SettingsFormViewModel.SettingsChanged += OnSettingsChanged;

            FormViewModelLeft = new MlbFormViewModel(EarSide.Left);
            // Relays only FormIsEnabled changes, raised as IsSomeFormEnabled, so the combined flag
            // refreshes when either ear is toggled.
            FormViewModelLeft.PropertyChanged += (sender, args) =>
            {
                if (nameof(FormViewModelLeft.FormIsEnabled) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(IsSomeFormEnabled));
                }
            };


            FormViewModelRight = new MlbFormViewModel(EarSide.Right);
            FormViewModelRight.PropertyChanged += (sender, args) =>
            {
                if (nameof(FormViewModelRight.FormIsEnabled) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(IsSomeFormEnabled));
                }
            };
        }

        #endregion
        
        #region Properties

        public PairSettingsFormViewModel SettingsFormViewModel { get; }

        /// <summary>
        /// These ear forms are protected; outside code reaches them through LhsViewModel and
        /// RhsViewModel.
        /// </summary>
        protected MlbFormViewModel FormViewModelLeft { get; }

        protected MlbFormViewModel FormViewModelRight { get; }

        public override bool IsSomeFormEnabled => FormViewModelLeft.FormIsEnabled || FormViewModelRight.FormIsEnabled;

        /// <summary>
        /// Stores the flag, passes it to both ear forms and has each form redraw its table.
        /// </summary>
        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                FormViewModelLeft.ShowEarSidesInterchanged = value;
                FormViewModelLeft.UpdateTable();
                FormViewModelRight.ShowEarSidesInterchanged = value;
                FormViewModelRight.UpdateTable();
            }
        }

        /// <summary>
        /// When the flag is null or false, the left-hand view shows the right-ear form; only true
        /// puts the left-ear form on the left.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? FormViewModelLeft : FormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? FormViewModelRight : FormViewModelLeft;

        #region ITabItem
        public string Header => @"MLB";
        public string? SubHeader1 { get; }
        public string? SubHeader2 { get; }
        #endregion

        #endregion

        #region Private methods

        private void OnSettingsChanged(int[] frequencies, int pairCount, int measurementCount)
        {
            // Both ears receive the same frequencies and counts, so their tables keep the same
            // shape.
            FormViewModelLeft.PropertiesChanged(frequencies, pairCount, measurementCount);
            FormViewModelRight.PropertiesChanged(frequencies, pairCount, measurementCount);
        }

        #endregion

        #region TestViewModelProvider
        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Takes the first item whose measurements report MLB data; the null-conditional check
            // skips items where Get returns null. If no item matches, both tables are cleared and
            // the settings stay as they were.
            var mlbAudiometry = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasMlbAudiometry == true);
            if (null == mlbAudiometry)
            {
                FormViewModelLeft.ClearTable();
                FormViewModelRight.ClearTable();
            }
            else
            {
                var models = mlbAudiometry.MlbAudiometries.ToArray();
                // Collects distinct frequencies in first-seen order, with Frequency1 before
                // Frequency2 in each pair. Example: the pairs (500, 1000) and (1000, 2000) give
                // [500, 1000, 2000].
                var freqInAudiometry = new List<int>();
                
                foreach (var thresholdPair in models.SelectMany(p => p.ThresholdPairs))
                {
                    if (!freqInAudiometry.Contains(thresholdPair.Frequency1))
                    {
                        freqInAudiometry.Add(thresholdPair.Frequency1);
                    }

                    if (!freqInAudiometry.Contains(thresholdPair.Frequency2))
                    {
                        freqInAudiometry.Add(thresholdPair.Frequency2);
                    }
                }
                
                // The pair count comes from the first model alone, and First throws if there are
                // no models. The measurement count is the larger per-ear count: two left models
                // and three right models give 3.
                var pairCount = models.First().ThresholdPairs.Length;
                SettingsFormViewModel.ChangeSettings(freqInAudiometry.ToArray(), pairCount, System.Math.Max(models.Count(t => t.EarSide == EarSide.Left), models.Count(t => t.EarSide == EarSide.Right)));
                // Each ear receives all of its models, not only the first one.
                FormViewModelLeft.LoadModels(models.Where(t => t.EarSide == EarSide.Left));
                FormViewModelRight.LoadModels(models.Where(t => t.EarSide == EarSide.Right));
            }
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Every model of each enabled ear is added, left ear first. With both ears disabled,
            // an empty array is passed to the builder.
            var models = new List<Mlb>();
            if (FormViewModelLeft.FormIsEnabled)
            {
                models.AddRange(FormViewModelLeft.Models.Select(v => v.Model).ToArray());
            }

            if (FormViewModelRight.FormIsEnabled)
            {
                models.AddRange(FormViewModelRight.Models.Select(d => d.Model).ToArray());
            }
            testDataBuilder.AddMlbAudiometryItems(models.ToArray());
        }

        public override void Reset(DeviceTypeViewModel device)
        {
            // The device argument is not used here; the ear forms and the settings form reset
            // without device information.
            FormViewModelLeft.Reset();
            FormViewModelRight.Reset();
            SettingsFormViewModel.Reset();
        }
        #endregion

        /// <summary>
        /// Backing field for IsEarSidesInterchanged. It starts as null, which the side properties
        /// treat like false.
        /// </summary>
        private bool? m_isEarSidesInterchanged;
    }
}
