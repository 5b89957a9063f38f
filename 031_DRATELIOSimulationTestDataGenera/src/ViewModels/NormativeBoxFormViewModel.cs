using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class NormativeBoxFormViewModel : FormViewModel
    {
        /// <summary>
        /// Lokalisierter title für Angabe "Maximum Eardrum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedMaximumComplianceTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_ADVDPNORMBOX_MAXCOMPLIANCE);
        /// <summary>
        /// Lokalisierter title für Angabe "Maximum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedMaximumPressureTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_COM_PRESS_MAX);
        /// <summary>
        /// Lokalisierter title für Angabe "Minimum Eardrum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedMinimumComplianceTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_ADVDPNORMBOX_MINCOMPLIANCE);
        /// <summary>
        /// Lokalisierter title für Angabe "Minimum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedMinimumPressureTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_COM_PRESS_MIN);
        /// <summary>
        /// Lokalisierter title für "Maximum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedNormativeBoxMaxCompliance => $"{Model.MaxVolume.GetValidatedDoubleString(false)} {LanguageReader.Instance.GetString(StringIDEnum.STR_ADVDPMT_MMCC)}";
        /// <summary>
        /// Lokalisierter title für "Maximum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedNormativeBoxMaxPressure => $"{Model.MaxPressure} {LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}";
        /// <summary>
        /// Lokalisierter title für "Minimum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedNormativeBoxMinCompliance => $"{Model.MinVolume.GetValidatedDoubleString(false)} {LanguageReader.Instance.GetString(StringIDEnum.STR_ADVDPMT_MMCC)}";
        /// <summary>
        /// Lokalisierter title für "Minimum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public string LocalizedNormativeBoxMinPressure => $"{Model.MinPressure} {LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}";
        public string LocalizedNormativeBoxTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_INPUT_NORMATIVE_BOX);
        /// <summary>
        /// Wert für "Maximum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public double NormativeBoxMaxCompliance
        {
            get => Model.MaxVolume;
            set
            {
                Model.MaxVolume = value;
                OnPropertyChanged(nameof(NormativeBoxMaxCompliance));
                OnPropertyChanged(nameof(LocalizedNormativeBoxMaxCompliance));
            }
        }
        /// <summary>
        /// Wert für "Maximum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public double NormativeBoxMaxPressure
        {
            get => Model.MaxPressure;
            set
            {
                Model.MaxPressure = (int)value;
                OnPropertyChanged(nameof(NormativeBoxMaxPressure));
                OnPropertyChanged(nameof(LocalizedNormativeBoxMaxPressure));
            }
        }
        /// <summary>
        /// Wert für "Minimum Compliance" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public double NormativeBoxMinCompliance
        {
            get => Model.MinVolume;
            set
            {
                Model.MinVolume = value;
                OnPropertyChanged(nameof(NormativeBoxMinCompliance));
                OnPropertyChanged(nameof(LocalizedNormativeBoxMinCompliance));
            }
        }
        /// <summary>
        /// Wert für "Minimum Pressure" eines definierten Bereichs wie im IXTADOR61/Titan dargestellt
        /// </summary>
        public double NormativeBoxMinPressure
        {
            get => Model.MinPressure;
            set
            {
                Model.MinPressure = (int)value;
                OnPropertyChanged(nameof(NormativeBoxMinPressure));
                OnPropertyChanged(nameof(LocalizedNormativeBoxMinPressure));
            }
        }
        public override EarSide EarSide { get; set; }
        public override bool? ShowEarSidesInterchanged { get; set; }

        public void LoadModel(NormativeBox normativeBox)
        {
            if (normativeBox == null) return;

            Model = normativeBox;
            OnPropertyChanged(nameof(NormativeBoxMaxCompliance));
            OnPropertyChanged(nameof(NormativeBoxMaxPressure));
            OnPropertyChanged(nameof(NormativeBoxMinPressure));
            OnPropertyChanged(nameof(NormativeBoxMinCompliance));
            OnPropertyChanged(nameof(LocalizedNormativeBoxMaxCompliance));
            OnPropertyChanged(nameof(LocalizedNormativeBoxMaxPressure));
            OnPropertyChanged(nameof(LocalizedNormativeBoxMinPressure));
            OnPropertyChanged(nameof(LocalizedNormativeBoxMinCompliance));
            FormIsEnabled = true;
        }

        internal void ToDefault(bool is226Hz = true)
        {
            NormativeBoxMaxPressure = 100;
            NormativeBoxMinPressure = -150;

            if (is226Hz)
            {
                NormativeBoxMaxCompliance = 2;
                NormativeBoxMinCompliance = 0.3;
            }
            else
            {
                NormativeBoxMaxCompliance = 1.2;
                NormativeBoxMinCompliance = 0.2;
            }
        }

        /// <summary>
        /// <see cref="AdvancedData"/> Model, der von Tympanometry Advanced für Generierung genutzt wird (Normalbereich auf der Messung)
        /// </summary>
        /// <value>The advanced data.</value>
        internal NormativeBox Model { get; private set; } = new NormativeBox();
    }
}
