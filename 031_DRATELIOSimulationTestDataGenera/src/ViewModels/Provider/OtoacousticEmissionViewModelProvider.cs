/*
 * Keeps a left-ear and a right-ear otoacoustic emission form in step with one shared settings
 * form. Each ear's model is regenerated whenever the settings change or that ear form is switched
 * on or off. GenerateMeasurement reads the current custom settings and hands them to the form of
 * the requested ear. Load takes the OAE measurements of the first test data item that has any and
 * gives each ear its first matching emission, or null. AddToTestData sends the models of the
 * enabled ears to the builder, and Reset regenerates both ears.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Oae;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class OtoacousticEmissionViewModelProvider : TestViewModelProvider, ITabItem
    {
        #region Constructor

        public OtoacousticEmissionViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            OtoacousticEmissionFormViewModelLeft = new OtoacousticEmissionFormViewModel { EarSide = EarSide.Left };
            // Both ear forms share one handler, which tells them apart by the sender's EarSide.
            OtoacousticEmissionFormViewModelLeft.PropertyChanged += FormViewModelPropertyChanged;

            OtoacousticEmissionFormViewModelRight = new OtoacousticEmissionFormViewModel { EarSide = EarSide.Right };
            OtoacousticEmissionFormViewModelRight.PropertyChanged += FormViewModelPropertyChanged;

            this.OtoacousticEmissionSettingsFormViewModel = new OtoacousticEmissionSettingsFormViewModel();
            // Any property change on the settings form, whatever its name, regenerates both ears.
            this.OtoacousticEmissionSettingsFormViewModel.PropertyChanged += SettingsFormViewModelPropertyChanged;

            m_deviceTypeViewModel = deviceTypeViewModel;

            // Reset runs last because it regenerates through both ear forms and the settings form,
            // which must already exist.
            Reset(deviceTypeViewModel);
        }

        #endregion

        #region Properties

        public OtoacousticEmissionFormViewModel OtoacousticEmissionFormViewModelLeft { get; }
        public OtoacousticEmissionFormViewModel OtoacousticEmissionFormViewModelRight { get; }
        public OtoacousticEmissionSettingsFormViewModel OtoacousticEmissionSettingsFormViewModel { get; }
        
        /// <summary>
        /// When the flag is null or false, the left-hand view shows the right-ear form; only true
        /// puts the left-ear form on the left.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? OtoacousticEmissionFormViewModelLeft : OtoacousticEmissionFormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged != null && IsEarSidesInterchanged.Value ? OtoacousticEmissionFormViewModelRight : OtoacousticEmissionFormViewModelLeft;
        
        public override bool IsSomeFormEnabled => OtoacousticEmissionFormViewModelLeft.FormIsEnabled || OtoacousticEmissionFormViewModelRight.FormIsEnabled;
        
        /// <summary>
        /// Plain auto-property: setting it does not notify the ear forms. It only changes which
        /// form LhsViewModel and RhsViewModel return.
        /// </summary>
        public override bool? IsEarSidesInterchanged { get; set; }

        #region ITabItem

        /// <summary>
        /// The header comes from the translation library. Each subheader puts an enum member name,
        /// Distorsion or Transient, before the header, spelled as the enum declares it.
        /// </summary>
        public string Header => LanguageReader.Instance.GetString(StringIDEnum.IDS_OtoacousticEmission ,false);
        public string? SubHeader1 => nameof(OaeSimpleType.Distorsion) + " " + Header;
        public string? SubHeader2 => nameof(OaeSimpleType.Transient) + " " + Header;

        #endregion

        #endregion
        
        #region Private methods

        private void FormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Regenerates only for FormIsEnabled changes raised by a FormViewModel; the ear to
            // regenerate is taken from the sender.
            if (e.PropertyName == nameof(OtoacousticEmissionFormViewModel.FormIsEnabled) && sender is FormViewModel)
            {
                var formViewModel = (FormViewModel)sender;
                GenerateMeasurement(formViewModel.EarSide);
            }
        }
        private void SettingsFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GenerateMeasurement(EarSide.Left);
            GenerateMeasurement(EarSide.Right);
        }
        
        #endregion

        #region TestViewModelProvider

        public void GenerateMeasurement(EarSide earSide)
        {
            var customSettings = this.OtoacousticEmissionSettingsFormViewModel.CustomSettings;

            // Any ear side other than Left or Right, such as Both, matches no case and generates
            // nothing.
            switch (earSide)
            {
                case EarSide.Left:
                    OtoacousticEmissionFormViewModelLeft.GenerateModel(customSettings);
                    break;
                case EarSide.Right:
                    OtoacousticEmissionFormViewModelRight.GenerateModel(customSettings);
                    break;
            }
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // There is no separate clear branch here. When no item has OAE data, models is null
            // and each form's Load receives null.
            var testData = testDataList.FirstOrDefault(t => t.HasData<IOaeMeasurements>());
            var models = testData?.Get<IOaeMeasurements>().OtoacousticEmissions;
            OtoacousticEmissionFormViewModelLeft.Load(models?.FirstOrDefault(m => m.EarSide == EarSide.Left));
            OtoacousticEmissionFormViewModelRight.Load(models?.FirstOrDefault(m => m.EarSide == EarSide.Right));
        }

        /// <summary>
        /// The models of the enabled ears are collected left before right. With both ears disabled,
        /// the array passed on is empty.
        /// </summary>
        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            var models = new List<Common.TestData.Oae.OtoacousticEmission>();
            if (OtoacousticEmissionFormViewModelLeft.FormIsEnabled)
            {
                models.Add(OtoacousticEmissionFormViewModelLeft.Model);
            }

            if (OtoacousticEmissionFormViewModelRight.FormIsEnabled)
            {
                models.Add(OtoacousticEmissionFormViewModelRight.Model);
            }

            testDataBuilder.AddOaeItems(models?.ToArray());
        }

        /// <summary>
        /// The device argument is not used; resetting means regenerating both ears from the current
        /// settings.
        /// </summary>
        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            GenerateMeasurement(EarSide.Left);
            GenerateMeasurement(EarSide.Right);
        }

        #endregion

        private readonly DeviceTypeViewModel m_deviceTypeViewModel;
    }
}
