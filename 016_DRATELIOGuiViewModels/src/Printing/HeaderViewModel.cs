/*
 * Provides the data for the printed page header: the patient name, the session date and time, and
 * facility details and logo from the report settings, plus page numbers set from outside through
 * IDocumentMetaData. The patient and settings objects are stored once, and each property reads
 * them again when it is accessed. Facility properties use null-conditional access, so null report
 * settings give null text, no logo and false flags.
 */
using System.Windows.Media;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Serves as underlying data source for the template used to display the
    /// header section for printing.
    /// </summary>
    /// <inheritdoc />
    public class HeaderViewModel : BaseViewModel, IDocumentMetaData
    {
        private readonly PatientViewModel m_patientViewModel;
        private readonly ReportSettings m_reportSettings;

        /// <summary>
        /// Instantiate new instance of <see cref="HeaderViewModel"/>
        /// </summary>
        public HeaderViewModel(PatientViewModel patientViewModel, ReportSettings reportSettings)
        {
            m_patientViewModel = patientViewModel;
            m_reportSettings = reportSettings;
        }

        public int NumberOfPages { get; set; }

        public int PageNumber { get; set; }

        public string PatientName => m_patientViewModel.Name;

        public string PatientInfo => $"{LanguageReader.Instance.GetString(StringIDEnum.PatientInformation)}: {PatientName}";

        public string LocalizedSessionDateTime
        {
            get
            {
                // A session marked IsNew shows the current time at the moment the property is
                // read, not its stored CreateDate.
                var dateTime = m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.IsNew
                    ? System.DateTimeOffset.Now
                    : m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.CreateDate;

                // The result is the short date and the short time joined by one space.
                return $"{dateTime.ToShortDateString()} {dateTime.ToShortTimeString()}";
            }
        }

        public string SessionInfo => $"{LanguageReader.Instance.GetString(StringIDEnum.TimeDate)}: {LocalizedSessionDateTime}";

        public string FacilityName => m_reportSettings?.FacilityInfo1;

        public string Address01 => m_reportSettings?.FacilityInfo2;

        public string Address02 => m_reportSettings?.FacilityInfo3;

        public string ContactInformation => m_reportSettings?.FacilityInfo4;

        public ImageSource Logo => m_reportSettings?.FacilityLogo;

        /// <summary>
        /// This is false when there are no report settings, as well as when the settings report no
        /// facility info.
        /// </summary>
        public bool HasAnyFacilityInfos => m_reportSettings?.HasAnyFacilityInfos() ?? false;

        public bool UseLogoOnly => m_reportSettings?.ShowFacilityLogoOnly ?? false;
    }
}
