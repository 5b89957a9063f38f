/*
 * Connects an ABLB form view model to a pair-settings view model so that one tab can edit ABLB
 * audiometry and write it into a test-data builder. Settings changes flow into the form through
 * OnSettingsChanged, which passes the frequencies and intensity-pair count to the form and then
 * rebuilds its table. Load goes the other way: it derives the settings from the loaded ABLB
 * audiometries and then loads them as models. The same form serves as both the left and the right
 * view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class AblbViewModelProvider : TestViewModelProvider, ITabItem
    {
        private bool? m_isEarSidesInterchanged;

        public AblbViewModelProvider()
        {
            // The same value 4 is passed again as the third argument of ChangeSettings in Load.
            SettingsFormViewModel = new PairSettingsFormViewModel(4);
            SettingsFormViewModel.SettingsChanged += OnSettingsChanged;
            FormViewModel = new AblbFormViewModel();
            // IsSomeFormEnabled only reads FormViewModel.FormIsEnabled, so the form's change is
            // re-raised under the provider's property name to refresh bindings on the provider.
            FormViewModel.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                if ("FormIsEnabled" == args.PropertyName)
                {
                    OnPropertyChanged("IsSomeFormEnabled");
                }
            };
        }

        public AblbFormViewModel FormViewModel { get; }
        public PairSettingsFormViewModel SettingsFormViewModel { get; }
        public override bool IsSomeFormEnabled => FormViewModel.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            // Rebuilding the table right after storing the flag makes the form's display reflect
            // the new ear-side setting at once.
            set
            {
                m_isEarSidesInterchanged = value;
                FormViewModel.ShowEarSidesInterchanged = value;
                FormViewModel.UpdateTable();
            }
        }

        public override object LhsViewModel => FormViewModel;
        public override object RhsViewModel => FormViewModel;
        public string Header => "ABLB";
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        private void OnSettingsChanged(int[] frequencies, int intensityPairCount, int measurementCount)
        {
            FormViewModel.PropertiesChanged(frequencies, intensityPairCount);
            FormViewModel.UpdateTable();
        }

        private void OnFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Picks the first test data whose audiometry measurements contain ABLB data; the
            // null-conditional skips items whose Get returns null.
            var audiometryMeasurements = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasAblbAudiometry == true);

            if (audiometryMeasurements == null)
            {
                FormViewModel.ClearTable();
                return;
            }

            var array = audiometryMeasurements.AblbAudiometries.Select(p => p.Frequency).ToArray();         
            // The intensity-pair count is read from the first audiometry alone.
            var length = audiometryMeasurements.AblbAudiometries.First().IntensityPairs.Length;
            // Settings are applied before the models are loaded into the form.
            SettingsFormViewModel.ChangeSettings(array, length, 4);
            FormViewModel.LoadModels(audiometryMeasurements.AblbAudiometries);
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Adds one item per form model, in the form's order.
            testDataBuilder.AddAblbAudiometryItems(FormViewModel.Models.Select(v => v.Model).ToArray());
        }

        public override void Reset(DeviceTypeViewModel device)
        {
            FormViewModel.Reset();
            SettingsFormViewModel.Reset();
        }
    }
}
