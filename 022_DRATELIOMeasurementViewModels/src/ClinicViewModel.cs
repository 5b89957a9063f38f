/*
 * Presents one clinic's address and contact fields to the view, each value paired with a localized
 * label, plus the clinic logo as a BitmapImage. Every value is read from the IClinic model on
 * demand and labels are fetched from the shared LanguageReader on each get. The only state kept
 * here is the converted logo.
 */
using DRATELIO.TranslationLib;
using System.Windows.Media.Imaging;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels
{
    public class ClinicViewModel : ViewModelsLib.BaseViewModel
    {
        public ClinicViewModel(IClinic clinic)
        {
            Model = clinic;
        }
        /// <summary>
        /// Fixed at construction, and every property below reads through it, so later changes to
        /// the clinic object show up on the next read.
        /// </summary>
        private IClinic Model { get; }

        #region Infos Clinic

        #region View Model

        public string Address             => Model.Address;
        
        /// <summary>
        /// Labels are looked up on every get rather than stored, so a binding that re-reads them
        /// gets the current language.
        /// </summary>
        public string LocalizedAddressLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_ADDRESS);

        public string Address2            => Model.Address2;

        public string City                => Model.City;

        public string LocalizedCityLabel  => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_CITY);

        public string Country             => Model.Country;

        public string LocalizedCountryLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_COUNTRY);

        public string County              => Model.County;

        public string LocalizedCountyLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_COUNTY);
        
        public string Email               => Model.Email;

        public string LocalizedEmailLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_EMAIL);

        public string Fax                 => Model.Fax;

        public string LocalizedFaxLabel   => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_FAX);

        public string State               => Model.State;

        public string LocalizedStateLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_STATE);

        public string ZipCode             => Model.ZipCode;

        public string LocalizedZipCodeLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_CLINICAL_INFORMATION__BTN_ZIP_CODE);

        private BitmapImage m_clinicLogo;
        /// <summary>
        /// The logo is converted on first access and cached in m_clinicLogo. If the model, its
        /// image or the inner image is null, the result is null and ??= leaves the field null, so
        /// the conversion is tried again on each later read.
        /// </summary>
        public BitmapImage ClinicLogo => m_clinicLogo ??= Model?.Image?.Image?.ToBitmapImage();
        #endregion View Model

        #endregion Infos Clinic
    }
}
