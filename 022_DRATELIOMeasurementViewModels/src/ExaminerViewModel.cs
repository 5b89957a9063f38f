/*
 * Wraps an examiner record and its clinic for display. Each contact field is passed straight
 * through from the examiner, and most fields are paired with a label read from the shared language
 * reader. The clinic is wrapped once in the constructor. The labels are looked up again on every
 * read and are not cached.
 */
using System.Text;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.TranslationLib;

namespace DRATELIO.MeasurementViewModels
{
    public class ExaminerViewModel
    {
        public ExaminerViewModel(IExaminer examiner, IClinic clinic)
        {
            // The examiner stays private, so a binding can reach its data only through the
            // pass-through properties below.
            Model = examiner;
            // A new clinic view model is built for each examiner view model, and it lasts as long
            // as that view model.
            this.ClinicViewModel = new ClinicViewModel(clinic);
        }

        private IExaminer Model { get; }
        public ClinicViewModel ClinicViewModel { get; }

        public string Address => Model.Address;
        /// <summary>
        /// Every label call passes false as its second argument.
        /// </summary>
        public string LocalizedAddressLabel => LanguageReader.Instance.GetString(StringIDEnum.str2807_printing_address_field, false);
        public string Address2 => Model.Address2;
        public string City => Model.City;
        public string LocalizedCityLabel => LanguageReader.Instance.GetString(StringIDEnum.str2804_printing_city_field, false);
        public string Country => Model.Country;
        public string LocalizedCountryLabel => LanguageReader.Instance.GetString(StringIDEnum.str2803_printing_country_field, false);
        public string County => Model.County;
        public string LocalizedCountyLabel => LanguageReader.Instance.GetString(StringIDEnum.str2802_printing_district_field, false);
        public string Email => Model.Email;
        public string LocalizedEmailLabel => LanguageReader.Instance.GetString(StringIDEnum.str2801_printing_email_field, false);
        public string Fax => Model.Fax;
        public string LocalizedFaxLabel => LanguageReader.Instance.GetString(StringIDEnum.str2799_printing_fax_field, false);
        /// <summary>
        /// Initials and UserName have no label property, unlike the other fields.
        /// </summary>
        public string Initials => Model.Initials;
        public string UserName => Model.UserName;
        public string State => Model.State;
        public string LocalizedStateLabel => LanguageReader.Instance.GetString(StringIDEnum.str2787_printing_state_field, false);
        public string Title => Model.Title;
        public string LocalizedTitleLabel => LanguageReader.Instance.GetString(StringIDEnum.str2786_printing_title_field, false);
        public string ZipCode => Model.ZipCode;
        public string LocalizedZipCodeLabel => LanguageReader.Instance.GetString(StringIDEnum.str2784_printing_zip_field, false);
    }
}
