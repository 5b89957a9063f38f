/*
 * Supplies the labelled info lines printed with one measurement. Session date and examiner come
 * from the session view model. Device name, serial number and calibration date come from a
 * DeviceInformationViewModel built from the measurement's device information. Values are read on
 * each access, labels are localized and end in ": ", and the color brush is fixed when the object
 * is built.
 */
using System.Windows;
using System.Windows.Media;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using GuiViewModelLib = DRATELIO.GuiViewModels.Navigation;

namespace DRATELIO.GuiViewModels.Printing
{
    public class TestDataInfoViewModel : BaseViewModel
    {
        private readonly GuiViewModelLib.SessionViewModel m_sessionViewModel;
        private readonly DeviceInformationViewModel m_deviceInformationViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestDataInfoViewModel"/> class.
        /// </summary>
        /// <param name="sessionViewModel"></param>
        /// <param name="measurementViewModel">The measurement view model.</param>
        /// <param name="reportSettings"></param>
        public TestDataInfoViewModel(GuiViewModelLib.SessionViewModel sessionViewModel, IMeasurementViewModel measurementViewModel, ReportSettings reportSettings)
        {
            ReportSettings = reportSettings;

            m_sessionViewModel = sessionViewModel;
            // When the measurement has no model, null device information is passed on.
            m_deviceInformationViewModel = new DeviceInformationViewModel(measurementViewModel.Model?.DeviceInformation);

            // Falls back to a transparent brush when the measurement has no current color, so
            // ColorBrush is never null.
            ColorBrush = measurementViewModel.CurrentColorBrush ?? Brushes.Transparent;
        }

        public ReportSettings ReportSettings { get; }

        public SolidColorBrush ColorBrush { get; }

        public string LocalizedSessionDateTime
        {
            get
            {
                var sessionDateTime = m_sessionViewModel.CreateDate;
                // Joins the short date and the short time of the session's creation date with one
                // space.
                return sessionDateTime.ToShortDateString() + " " + sessionDateTime.ToShortTimeString();
            }
        }

        public string LocalizedSessionDateLabel
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_DATE_PM) + ": "; }
        }

        public string DeviceName
        {
            get { return m_deviceInformationViewModel.DeviceName; }
        }

        public string LocalizedDeviceNameLabel
        {
            get {return m_deviceInformationViewModel.LocalizedDeviceNameLabel + ": ";}
        }

        public string SerialNumber
        {
            get
            {
                // An empty serial number yields empty text rather than a bare prefix.
                if (string.IsNullOrEmpty(m_deviceInformationViewModel.SerialNumber))
                {
                    return string.Empty;
                }

                // The device type's prefix is put in front of the stored serial number.
                return m_deviceInformationViewModel.DeviceType.SerialNumberPrefix() + m_deviceInformationViewModel.SerialNumber;
            }
        }

        public string LocalizedSerialNumberLabel
        {
            get { return m_deviceInformationViewModel.LocalizedSerialNumberLabel + ": "; }
        }

        public string LocalizedLastCalibration
        {
            get { return m_deviceInformationViewModel.LocalizedLastCalibration; }
        }

        public string LocalizedCalibrationDateLabel
        {
            get { return m_deviceInformationViewModel.LocalizedCalibrationDateLabel + ": "; }
        }

        public string Examiner
        {
            // Read from the session on every access, so a changed examiner appears in the next
            // print.
            get { return m_sessionViewModel.Examiner; }
        }

        public string LocalizedExaminerLabel
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_USER_NAME) + ": "; }
        }
    }
}
