/*
 * Binds one Langenbeck settings form to a left-ear form and a right-ear form, and moves Langenbeck
 * audiometry between those forms and the test data. Settings events are passed on to both ear
 * forms, so frequencies, display type, symbol set and transducer match on each side. Load takes
 * the first test data item that has Langenbeck audiometry, applies its first model's settings,
 * then loads each ear's model. AddToTestData collects only the enabled ears. The interchange flag
 * decides which ear form appears on the left-hand side and which on the right-hand side.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class LangenbeckViewModelProvider : TestViewModelProvider, ITabItem
    {
        #region Constructor

        public LangenbeckViewModelProvider()
        {
            SettingsFormViewModel = new LangenbeckSettingsFormViewModel();
            // Both handlers forward to both ear forms, which is how a change on the shared
            // settings form reaches each side.
            SettingsFormViewModel.EnumChanged += OnSettingsFormViewModelEnumChanged;
            SettingsFormViewModel.AvailableFrequenciesHasChanged += OnSettingsFormViewModelAvailableFrequenciesHasChanged;

            FormViewModelLeft = new LangenbeckFormViewModel(EarSide.Left);
            // Relays only FormIsEnabled changes, raised as a change of IsSomeFormEnabled, so
            // bindings to the combined flag refresh when either ear is switched on or off.
            FormViewModelLeft.PropertyChanged += (sender, args) =>
            {
                if (nameof(FormViewModelLeft.FormIsEnabled) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(IsSomeFormEnabled));
                }
            };

            FormViewModelRight = new LangenbeckFormViewModel(EarSide.Right);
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

        public LangenbeckSettingsFormViewModel SettingsFormViewModel { get; }

        public LangenbeckFormViewModel FormViewModelLeft { get; }

        public LangenbeckFormViewModel FormViewModelRight { get; }

        public override bool IsSomeFormEnabled => FormViewModelLeft.FormIsEnabled || FormViewModelRight.FormIsEnabled;

        /// <summary>
        /// Stores the flag, passes it to both ear forms and has each form redraw its table; null is
        /// passed on unchanged.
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
        /// When the flag is null or false, the left-hand view gets the right-ear form; only true
        /// puts the left-ear form on the left. RhsViewModel always returns the other form.
        /// </summary>
        public override object? LhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? FormViewModelLeft : FormViewModelRight;
        public override object? RhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? FormViewModelRight : FormViewModelLeft;
        
        #region ITabItem

        public string Header => @"Langenbeck";
        /// <summary>
        /// Neither subheader has a setter or an initializer, so both stay null.
        /// </summary>
        public string? SubHeader1 { get; }
        public string? SubHeader2 { get; }
        #endregion

        #endregion

        #region Private methods

        private void OnSettingsFormViewModelAvailableFrequenciesHasChanged(object sender, int[] frequencies)
        {
            FormViewModelLeft.Update(frequencies);
            FormViewModelRight.Update(frequencies);
        }

        private void OnSettingsFormViewModelEnumChanged(DisplayTypeEnum @enum, AudiogramSymbolSetEnum symbolSet, TransducerType transducer)
        {
            FormViewModelLeft.Update(@enum, symbolSet, transducer);
            FormViewModelRight.Update(@enum, symbolSet, transducer);
        }

        #endregion

        #region TestViewModelProvider

        /// <summary>
        /// Picks the first item whose audiometry measurements report Langenbeck data; the
        /// null-conditional check skips items where Get returns null. If no item matches, both
        /// tables are cleared and the settings stay as they were.
        /// </summary>
        public override void Load(IEnumerable<ITestData> testDataList)
        {
            var langenbeckAudiometry = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasLangenbeckAudiometry == true);
            if (null == langenbeckAudiometry)
            {
                FormViewModelLeft.ClearTable();
                FormViewModelRight.ClearTable();
            }
            else
            {
                var models = langenbeckAudiometry.LangenbeckAudiometries.ToArray();
                // Settings come only from the first model, whichever ear it belongs to. First
                // throws if the flagged measurement holds no Langenbeck entries.
                var firstModel = models.First();
                SettingsFormViewModel.ChangeSettings(firstModel.AvailableBoneFrequencies, firstModel.SymbolSet, firstModel.DisplayType, firstModel.Transducer);
                // Each ear loads its first matching model. If an ear has no model, FirstOrDefault
                // passes null to LoadModel.
                FormViewModelLeft.LoadModel(langenbeckAudiometry.LangenbeckAudiometries.FirstOrDefault(t => t.EarSide == EarSide.Left));
                FormViewModelRight.LoadModel(langenbeckAudiometry.LangenbeckAudiometries.FirstOrDefault(t => t.EarSide == EarSide.Right));
            }
        }

        /// <summary>
        /// Only enabled ear forms contribute, left before right. With both ears disabled, an empty
        /// array is still passed to the builder.
        /// </summary>
        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            var models = new List<Langenbeck>();
            if (FormViewModelLeft.FormIsEnabled)
            {
                models.Add(FormViewModelLeft.Model);
            }
            if (FormViewModelRight.FormIsEnabled)
            {
                models.Add(FormViewModelRight.Model);
            }
            testDataBuilder.AddLangenbeckAudiometryItems(models.ToArray());
        }

        public override void Reset(DeviceTypeViewModel device)
        {
            // Both ear forms reset with the given device's information before the settings form is
            // reset.
            FormViewModelLeft.Reset(device.Device.GetDeviceInformation());
            FormViewModelRight.Reset(device.Device.GetDeviceInformation());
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
