/*
 * Keeps a pair of per-ear tone decay form view models and one shared settings form in step, and
 * moves tone decay audiometry between them and test data. A settings change is pushed to both
 * forms and each table is rebuilt. A change to either form's enabled state raises the combined
 * IsSomeFormEnabled notification. Load takes the first test data entry with tone decay audiometry,
 * applies its frequencies and increment to the settings, then splits its items by ear side into
 * the two forms. AddToTestData gathers the models of the enabled forms only and hands them to the
 * builder in one call.
 */
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class ToneDecayViewModelProvider : TestViewModelProvider, ITabItem
    {
        /// <summary>
        /// Null until set; the setter forwards the same value to both forms.
        /// </summary>
        private bool? m_isEarSidesInterchanged;


        public ToneDecayViewModelProvider()
        {
            SettingsFormViewModel = new ToneDecaySettingsFormViewModel();
            SettingsFormViewModel.SettingsChanged += OnSettingsChanged;

            FormViewModelLeft = new ToneDecayFormViewModel(EarSide.Left);
            // Only FormIsEnabled changes are relayed, so bindings to the derived IsSomeFormEnabled
            // refresh when either form is switched on or off.
            FormViewModelLeft.PropertyChanged += (sender, args) =>
            {
                if (nameof(FormViewModelLeft.FormIsEnabled) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(IsSomeFormEnabled));
                }
            };

            FormViewModelRight = new ToneDecayFormViewModel(EarSide.Right);
            FormViewModelRight.PropertyChanged += (sender, args) =>
            {
                if (nameof(FormViewModelRight.FormIsEnabled) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(IsSomeFormEnabled));
                }
            };
        }


        public ToneDecayFormViewModel FormViewModelLeft { get; }

        public ToneDecayFormViewModel FormViewModelRight { get; }

        public ToneDecaySettingsFormViewModel SettingsFormViewModel { get; }

        public override bool IsSomeFormEnabled => FormViewModelLeft.FormIsEnabled || FormViewModelRight.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                // Each form receives the flag before its UpdateTable call, so the rebuilt table
                // already reflects it.
                m_isEarSidesInterchanged = value;
                FormViewModelLeft.ShowEarSidesInterchanged = value;
                FormViewModelLeft.UpdateTable();
                FormViewModelRight.ShowEarSidesInterchanged = value;
                FormViewModelRight.UpdateTable();
            }
        }

        /// <summary>
        /// Only true swaps the sides; with null or false, LhsViewModel is the right-ear form and
        /// RhsViewModel the left-ear form.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged == true ? FormViewModelLeft : FormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged == true ? FormViewModelRight : FormViewModelLeft;

        public string Header => "Tone Decay";
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        private void OnSettingsChanged(int[] frequencies, int increment)
        {
            // For each side the new frequencies and increment are applied before UpdateTable, so
            // the table is rebuilt from the current settings.
            FormViewModelLeft.PropertiesChanged(frequencies, increment);
            FormViewModelLeft.UpdateTable();
            FormViewModelRight.PropertiesChanged(frequencies, increment);
            FormViewModelRight.UpdateTable();
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // The null-conditional skips entries whose audiometry measurements are null; only the
            // first match is used, and later entries with tone decay data are ignored.
            var toneDecayAudiometry =
                testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasToneDecayAudiometry == true);
            if (toneDecayAudiometry == null)
            {
                // Both tables are cleared, but the settings form keeps its previous values.
                FormViewModelLeft.ClearTable();
                FormViewModelRight.ClearTable();
                return;
            }

            var frequencies = toneDecayAudiometry.ToneDecayAudiometries.Select(p => p.Frequency).ToArray();
            // The increment of the first item is applied to the settings as a whole.
            SettingsFormViewModel.ChangeSettings(frequencies, toneDecayAudiometry.ToneDecayAudiometries.First().Increment);

            FormViewModelLeft.LoadModels(
                toneDecayAudiometry.ToneDecayAudiometries.Where(t => t.EarSide == EarSide.Left));
            FormViewModelRight.LoadModels(
                toneDecayAudiometry.ToneDecayAudiometries.Where(t => t.EarSide == EarSide.Right));
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Models from a disabled form are left out; if both forms are disabled, an empty array
            // is still passed to the builder.
            var toneDecayAudiometryItems = new List<Common.TestData.Audiometry.ToneDecay>();
            if (FormViewModelLeft.FormIsEnabled)
            {
                toneDecayAudiometryItems.AddRange(FormViewModelLeft.Models.Select(v => v.Model).ToArray());
            }
            if (FormViewModelRight.FormIsEnabled)
            {
                toneDecayAudiometryItems.AddRange(FormViewModelRight.Models.Select(v => v.Model).ToArray());
            }
            testDataBuilder.AddToneDecayAudiometryItems(toneDecayAudiometryItems.ToArray());
        }

        public override void Reset(DeviceTypeViewModel device)
        {
            // The ear-side interchange flag is not changed here.
            FormViewModelLeft.Reset();
            FormViewModelRight.Reset();
            SettingsFormViewModel.Reset();
        }
    }
}
