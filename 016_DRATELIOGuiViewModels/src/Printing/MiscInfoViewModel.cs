/*
 * Provides the data for the printed miscellaneous section: the device name, serial numbers and
 * calibration of one measurement, plus the session's notes and examiner and their localized
 * labels. The constructor chooses the measurement once and wraps its device information in a
 * DeviceInformationViewModel. The device properties then read from that wrapper, and the notes and
 * examiner properties read from the session each time they are accessed. Every label ends in ": "
 * so the template can put the value directly after it.
 */
using System.Text;
using System.Windows.Documents;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.MeasurementViewModels;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Serves as underlying data source for the template used to display the
    /// the miscellanoues information section for printing.
    /// </summary>
    /// <inheritdoc />
    public class MiscInfoViewModel : BaseViewModel
    {
        private readonly SessionViewModel m_sessionViewModel;
        private readonly DeviceInformationViewModel m_deviceInformationViewModel;

        /// <summary>
        /// Instantiate new instance of <see cref="MiscInfoViewModel"/>.
        /// </summary>
        public MiscInfoViewModel(SessionViewModel sessionViewModel, ReportSettings reportSettings)
        {
            // The selected measurement is used first, and the last measurement is the fallback
            // when none is selected.
            var measurementViewModel = sessionViewModel.SelectedMeasurementViewModel ?? sessionViewModel.LastMeasurementViewModel;
            // When neither exists the constructor throws, so a session with no measurement cannot
            // produce this section.
            if (measurementViewModel == null)
                throw new System.NullReferenceException("a measurement must be existent for printing");

            ReportSettings = reportSettings;
            m_sessionViewModel = sessionViewModel;
            // If the measurement has no Model, null is passed as the device information.
            m_deviceInformationViewModel = new DeviceInformationViewModel(measurementViewModel.Model?.DeviceInformation);
        }

        public ReportSettings ReportSettings { get; }
        
        public string DeviceName => m_deviceInformationViewModel.DeviceName;

        public string LocalizedDeviceNameLabel => $"{m_deviceInformationViewModel.LocalizedDeviceNameLabel}: ";

        public string SerialNumberInfo
        {
            get
            {
                var serialNumberInfoBuilder = new StringBuilder();
                // In case of the Galileo a reanalysed measurement might have no serial number.
                if (!string.IsNullOrEmpty(m_deviceInformationViewModel.SerialNumber))
                {
                    // The same device-type prefix is put before both the device and the probe
                    // serial numbers. For example, device serial "A1" with probe "B2" gives
                    // prefix+"A1 ("+prefix+"B2)".
                    serialNumberInfoBuilder.Append(m_deviceInformationViewModel.DeviceType.SerialNumberPrefix());
                    serialNumberInfoBuilder.Append(m_deviceInformationViewModel.SerialNumber);
                }

                // The probe part is appended whether or not a device serial was written, so an
                // empty device serial gives text that starts with " (".
                if (m_deviceInformationViewModel.ShowProbeSerialNumber)
                {
                    serialNumberInfoBuilder.Append(" (");
                    serialNumberInfoBuilder.Append(m_deviceInformationViewModel.DeviceType.SerialNumberPrefix());
                    serialNumberInfoBuilder.Append(m_deviceInformationViewModel.ProbeSerialNumber);
                    serialNumberInfoBuilder.Append(")");
                }

                return serialNumberInfoBuilder.ToString();
            }
        }

        public string LocalizedSerialNumberInfoLabel
        {
            get
            {
                // When the probe serial is shown, the label changes to the bone serial number
                // text, which matches the combined value above.
                return m_deviceInformationViewModel.ShowProbeSerialNumber
                    ? $"{LanguageReader.Instance.GetString(StringIDEnum.SerialNumberBone)}: "
                    : $"{m_deviceInformationViewModel.LocalizedSerialNumberLabel}: ";
            }
        }

        public string LocalizedLastCalibration => m_deviceInformationViewModel.LocalizedLastCalibration;

        public FlowDocument Notes => m_sessionViewModel.Notes;
        
        public string LocalizedNotesLabel => $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Notes)}: ";
        
        public string LocalizedCalibrationDateLabel => $"{m_deviceInformationViewModel.LocalizedCalibrationDateLabel}: ";

        public string Examiner => m_sessionViewModel.Examiner;

        public string LocalizedExaminerLabel => $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Examiner)}: ";

        public string LocalizedSignatureLabel => $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Signature)}: ";
    }
}
