/*
 * Drives a single QuickSin form that covers both ears, fed by a settings form for ear side,
 * transducer and signal type. Each settings property change is copied onto the form, which then
 * refreshes. Load reads the first test data item with QuickSin audiometry and copies the signal
 * type and transducer from its first entry. It selects Both when there are entries for both ears,
 * then loads all entries. AddToTestData passes the form's collection on only while the form is
 * enabled, and Reset hands the device to the settings form and then to the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class QuickSinViewModelProvider : TestViewModelProvider, ITabItem
    {
        #region Constructor

        /// <summary>
        /// The builder goes to the form and is not kept here. Reset runs last, once both forms
        /// exist.
        /// </summary>
        public QuickSinViewModelProvider(DeviceTypeViewModel deviceTypeViewModel, TestDataBuilder<IAudiometryMeasurements> testDataBuilder)
        {
            m_deviceTypeViewModel = deviceTypeViewModel;

            SettingsFormViewModel = new QuickSinSettingsFormViewModel();
            SettingsFormViewModel.PropertyChanged += OnSettingsFormViewModelPropertyChanged;

            this.FormViewModel = new QuickSinFormViewModel(testDataBuilder);

            Reset(deviceTypeViewModel);
        }

        #endregion

        #region Properties

        internal QuickSinFormViewModel FormViewModel { get; }

        public QuickSinSettingsFormViewModel SettingsFormViewModel { get; }

        public override bool IsSomeFormEnabled => this.FormViewModel.FormIsEnabled;
        
        /// <summary>
        /// Plain auto-property with no effect on the form, since there is only one view.
        /// </summary>
        public override bool? IsEarSidesInterchanged { get; set; }

        /// <summary>
        /// Everything is in the left-hand view. Reading RhsViewModel throws NotSupportedException,
        /// so callers must not read it for this provider.
        /// </summary>
        public override object LhsViewModel => this.FormViewModel;

        public override object RhsViewModel => throw new NotSupportedException();

        #region ITabItem

        public string Header => "QuickSin";
        public string? SubHeader1 { get; }
        public string? SubHeader2 { get; }

        #endregion

        #endregion
        
        #region Private methods

        private void OnSettingsFormViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names not matched below are not copied but still reach Update, so the form
            // refreshes after every settings change.
            switch (e.PropertyName)
            {
                case nameof(this.SettingsFormViewModel.EarSide):
                    this.FormViewModel.EarSide = this.SettingsFormViewModel.EarSide;
                    break;
                case nameof(this.SettingsFormViewModel.Transducer):
                    this.FormViewModel.Transducer = this.SettingsFormViewModel.Transducer;
                    break;
                case nameof(this.SettingsFormViewModel.SignalType):
                    this.FormViewModel.SignalType = this.SettingsFormViewModel.SignalType;
                    break;
            }

            this.FormViewModel.Update();
        }

        #endregion

        #region TestViewModelProvider
        
        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // If no item has QuickSin data, the form loads an empty sequence and the settings stay
            // as they were.
            var modelsEnum = testDataList.ToArray().Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(t => t?.HasQuickSinAudiometry == true);
            if (null == modelsEnum)
            {
                this.FormViewModel.LoadModel(Enumerable.Empty<Common.TestData.Audiometry.QuickSin>());
            }
            else
            {
                var models = modelsEnum.QuickSinAudiometries.ToArray();
                // The signal type and transducer come only from the first entry.
                var firstSpeech = models.First();
                SettingsFormViewModel.SignalType = firstSpeech.SignalType;
                SettingsFormViewModel.Transducer = firstSpeech.Transducer;
                // Example: entries for Left and Right give Both; entries only for Right use the
                // first entry's side, Right. First throws if no entry in EarSides has the matching
                // integer value.
                var isBothEars = models.Any(s => EarSide.Left == s.EarSide) && models.Any(s => EarSide.Right == s.EarSide);
                SettingsFormViewModel.LocalizedEarSide = SettingsFormViewModel.EarSides.First(e => (int)e.Value == (isBothEars ? (int)EarSide.Both : (int)firstSpeech.EarSide));
                this.FormViewModel.LoadModel(models);
            }
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            var models = new List<Common.TestData.Audiometry.QuickSin>();
            // When the form is disabled, an empty array is still passed to the builder.
            if (this.FormViewModel.FormIsEnabled)
            {
                models.AddRange(this.FormViewModel.QuickSinAudiometryCollection);
            }
            testDataBuilder.AddQuickSinAudiometryItems(models.ToArray());
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            // Stores the new device, then resets the settings form before the form.
            m_deviceTypeViewModel = deviceTypeViewModel;

            SettingsFormViewModel.Reset(deviceTypeViewModel);

            this.FormViewModel.Reset(deviceTypeViewModel);
        }
        #endregion

        /// <summary>
        /// Holds the current device and is replaced on each Reset.
        /// </summary>
        private DeviceTypeViewModel m_deviceTypeViewModel;
    }
}
