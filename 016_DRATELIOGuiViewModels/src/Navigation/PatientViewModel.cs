/*
 * Wraps a single IPatient record for the WPF UI, exposing its fields, localized field labels and a
 * collection of measurement sessions. Construction runs through a chain of constructors. The
 * innermost reads the database kind, persistence flag and extra data. The next stores the patient
 * and its UniqueId. The public one builds the session collection with an autosave path derived
 * from Id, which needs Model and IsNoah to be set already. The editable setters (names, birth
 * date, Id) write directly to the model, raise change notifications for dependent properties and
 * set IsModified, which gates TrackedProperties and so what TrackChanges reports. Saving, report
 * generation, autosave restore and delete, and Release all go through SessionCollectionViewModel.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Integration.Gdt;
using DRATELIO.Integration.Xml;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Markup;
using Gender = SELDAVEX.Common.DatabaseInterface.Gender;
using ApplicationInfo = DRATELIO.SybeNo.Class.ApplicationInfo;
using ExtensionMethods = DRATELIO.ViewModelsLib.Class.ExtensionMethods;
using TranslationLanguageReader = DRATELIO.TranslationLib.LanguageReader;
using TranslationStringIDEnum = DRATELIO.TranslationLib.StringIDEnum;
using XGdtData = DRATELIO.Integration.Gdt.XGdt;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// Overrides IconType to show the patient icon. NullInstance at the end supplies a shared
    /// instance with no patient, backed by NullDatabase.
    /// </summary>
    public class PatientViewModel : MenuItemViewModel
    {
        #region Constructors

        /// <summary>
        /// The chained constructors finish before this body runs, so Model and IsNoah are already
        /// set when BackupFilePath reads Id to build the autosave file name.
        /// </summary>
        public PatientViewModel(IPatient patient, IEnumerable<ISession> sessionList, IModuleDatabase database, IPrintContext printContext) : this(patient, database, printContext)
        {
            // The backup path is computed once here and handed to the collection. A null
            // printContext gives the collection a null preview generator instead of throwing.
            SessionCollectionViewModel = new ObservantSessionCollectionViewModel(database, sessionList, BackupFilePath, printContext?.PreviewGenerator);
        }

        protected PatientViewModel(IPatient patient, IModuleDatabase database) : this(patient, database, null)
        {
            // The collection built by this path gets no session list, backup path or preview
            // generator.
            SessionCollectionViewModel = new SessionCollectionViewModel(database, null, null, null);
        }
        protected PatientViewModel(IPatient patient, IModuleDatabase database, IPrintContext printContext) : this(database, printContext)
        {
            Model = patient;
            // With a null patient, UniqueId becomes FallbackGuid, which is Guid.Empty. The
            // property initializer has already run by the time this constructor body executes.
            UniqueId = Model?.UniqueId ?? FallbackGuid;
        }

        public Guid FallbackGuid { get; } = Guid.Empty;

        protected PatientViewModel(IModuleDatabase database, IPrintContext printContext)
        {
            // Every constructor chain ends here, so a null database always throws. NullInstance
            // passes NullDatabase.Instance to get past this check.
            if (database == null)
                throw new ArgumentNullException(nameof(database));

            // Stored as given and possibly null. GetCurrentSessionReport dereferences it.
            m_printContext = printContext;

            // Selects which model field serves as Id versus AlternateId, and which label set the
            // Localized* properties use.
            IsNoah = DatabaseType.Noah2180 == database.DatabaseType;
            IsPersistent = database.IsPersistent;
            // The runtime type of this extra data decides IsGdt and IsXml, which switch several
            // values and labels.
            ExtraModel = database.ExtraData;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Backing field for IsModified. It starts false and is set only through the IsModified
        /// setter.
        /// </summary>
        bool m_modified;
        readonly IPrintContext m_printContext;
        #endregion

        #region Properties
        public SessionCollectionViewModel SessionCollectionViewModel { get; protected set; }

        public override Enum IconType => GeometryIconTypeEnum.Patient;

        public bool IsNoah { get; }

        public bool IsPersistent { get; }

        /// <summary>
        /// True for persistent databases and for GDT or XML extra data.
        /// </summary>
        public bool IsImmutable => IsPersistent || IsGdt || IsXml;

        public bool IsNew { get; protected set; }

        internal bool IsGdt => ExtraModel is XGdtData;

        internal bool IsXml => ExtraModel is XmlDocument;

        public bool HasMobile => !string.IsNullOrWhiteSpace(Mobile);

        public bool IsModified
        {
            get { return m_modified; }

            protected set
            {
                // Notification is raised only on an actual change, so setting true repeatedly from
                // the field setters fires IsModified once.
                if (value == m_modified)
                    return;
                m_modified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        /// <summary>
        /// False when the collection has no mutable session view model.
        /// </summary>
        public bool HasUnsavedMeasurement => SessionCollectionViewModel.MutableSessionViewModel?.HasMeasurements ?? false;

        /// <summary>
        /// Returns -1 when an autosave file exists or the model has no selected session. Model must
        /// be non-null here because it is not null-checked.
        /// </summary>
        public int InitialSessionId => HasAutosaveBackup ? -1 : (Model.SelectedSession?.Id ?? -1);

        private XGdtData XGdtModel => ExtraModel as XGdtData;

        public IExtraData<string> ExtraModel { get; }

        public IPatient Model { get; protected set; }

        public string Address => Model?.Address;

        public string Address2 => Model?.Address2;

        public string Address3 => Model?.Address3;

        /// <summary>
        /// For GDT data the value comes from the GDT record's field rather than the patient model.
        /// Country and Insurer switch the same way.
        /// </summary>
        public string BillingNumber => IsGdt ? XGdtModel?.NoOfHealthInsurance : Model?.BillingNumber;

        public DateTime? DateOfBirth
        {
            // default(DateTime) counts as "no date". A model BirthDate of DateTime.MinValue yields
            // null, and a null Model also yields null because the lifted comparison is then true
            // and Model?.BirthDate is null.
            get { return (default(DateTime) != Model?.BirthDate) ? Model?.BirthDate : null; }

            set
            {
                // Null is stored as default(DateTime), so setting null and reading back gives null
                // again. LocalizedDateOfBirth depends on this value, so it is notified as well.
                Model.BirthDate = value.GetValueOrDefault();
                OnPropertyChanged("DateOfBirth");
                OnPropertyChanged("LocalizedDateOfBirth");
                IsModified = true;
            }
        }

        /// <summary>
        /// Uses the current culture's short date pattern. It is empty when DateOfBirth is null.
        /// </summary>
        public string LocalizedDateOfBirth => DateOfBirth.HasValue ? Model.BirthDate.ToShortDateString() : string.Empty;

        public string City => Model?.City;

        public string Country => IsGdt ? XGdtModel?.CountryCode : Model?.Country;

        public string County => Model?.County;

        public string Email => Model?.Email;

        /// <summary>
        /// DateTime.MaxValue stands in when there is no model.
        /// </summary>
        public DateTime ExpectedBirthDate => Model?.ExpectedBirthDate ?? DateTime.MaxValue;

        public string Fax => Model?.Fax;

        public string FirstName
        {
            get { return Model?.FirstName; }

            set
            {
                // Name is built from FirstName, so it is notified too. LastName does the same.
                Model.FirstName = value;
                OnPropertyChanged("FirstName");
                OnPropertyChanged("Name");
                IsModified = true;
            }
        }

        public string Initials => Model?.Initials;

        public string InsuranceNumber => Model?.InsuranceNumber;

        public string HealthInsuranceNumber => XGdtModel?.HealthInsuranceNumber;

        public string Insurer => IsGdt ? XGdtModel?.Insurer : Model?.Insurer;

        public string EstablishmentNumber => XGdtModel?.EstablishmentNumber;

        public string InsuranceStatus => XGdtModel?.InsuranceStatus;

        public string StatusAddition => XGdtModel?.StatusAddition;

        /// <summary>
        /// Residence reads the same model field as Address2.
        /// </summary>
        public string Residence => Model?.Address2;

        public string LastName
        {
            get { return Model?.LastName; }

            set
            {
                Model.LastName = value;
                OnPropertyChanged("LastName");
                OnPropertyChanged("Name");
                IsModified = true;
            }
        }

        public string Middlename => Model?.Middlename;

        /// <summary>
        /// The comma form is used only when both parts are non-empty. For example, LastName "Doe"
        /// and FirstName "Ann" give "Doe, Ann". Only "Doe" gives "Doe", and both empty or null give
        /// "", because Concat treats null as empty.
        /// </summary>
        public string Name => (!string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName)) ? string.Concat(LastName, ", ", FirstName) : string.Concat(LastName, FirstName);

        public string Mobile => Model?.Mobile;

        public string MothersName => Model?.MothersName;

        public string Municipal => Model?.Municipal;

        public string Occupation => Model?.Occupation;

        public string Id
        {
            // Noah databases use PatientNo as the primary Id and other databases use
            // SocialSecurityNumber. AlternateId returns the opposite field.
            get { return IsNoah ? Model?.PatientNo : Model?.SocialSecurityNumber; }

            set
            {
                // The setter writes whichever field the getter reads and notifies that raw
                // property plus Id. BackupFilePath is recomputed from Id on every read, while the
                // session collection received its path once at construction.
                if (IsNoah)
                {
                    Model.PatientNo = value;
                    OnPropertyChanged(nameof(PatientNo));
                }
                else
                {
                    Model.SocialSecurityNumber = value;
                    OnPropertyChanged(nameof(SocialSecurityNumber));
                }
                OnPropertyChanged(nameof(Id));

                IsModified = true;
            }
        }

        public Guid UniqueId { get; protected set; }

        public string AlternateId => IsNoah ? Model?.SocialSecurityNumber : Model?.PatientNo;

        /// <summary>
        /// Falls back to Phone when Mobile is null, empty or whitespace.
        /// </summary>
        public string MobileOrPhone => HasMobile ? Mobile : Phone;

        public string Phone => Model?.Phone;

        public string Physician => Model?.Physician;

        public string ReferredBy => Model?.ReferredBy;

        public string Salutation => Model?.Salutation;

        public string State => Model?.State;

        /// <summary>
        /// Concatenation treats null as empty, so with no model this gives a single space.
        /// </summary>
        public string Title => Model?.FirstName + " " + Model?.LastName;

        public string ZipCode => Model?.ZipCode;

        public String Other1 => Model?.Other1;

        public String Other2 => Model?.Other2;

        #region Patient Properties

        public string ImportSource => Model?.ImportSource;

        public string PatientNo => Model?.PatientNo;

        public string SocialSecurityNumber => Model?.SocialSecurityNumber;

        #endregion

        #region Localized Label/Value Read-Only Properties
        public string LocalizedGender
        {
            get
            {
                // Switches on a nullable Gender. A null Model, or any value other than the three
                // listed, yields an empty string.
                switch (Model?.Gender)
                {
                    case Gender.Female:
                        return TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.Gender_Female);

                    case Gender.Male:
                        return TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.Gender_Male);

                    case Gender.Unspecified:
                        return TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.Unspecified);

                    default:
                        return string.Empty;
                }
            }
        }

        public string LocalizedFirstNameLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_FirstName);

        public string LocalizedLastNameLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_LastName);

        /// <summary>
        /// Labels ending in ?? "" fall back to an empty string when the translation lookup returns
        /// null. Labels without it pass the lookup result through unchanged.
        /// </summary>
        public string LocalizedIdLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.IdLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientId) ?? "";

        public string LocalizedAlternateIdLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.AlternateIdLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.AlternatePatientId) ?? "";

        public string LocalizedZipCodeLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_ZipCode);

        public string LocalizedTitleLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Title);

        public string LocalizedStateLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_State);

        public string LocalizedSalutationLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Salutation);

        public string LocalizedPhysicianLabel => IsGdt ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PhysicianLabel) : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Physician);

        public string LocalizedReferredByLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.InstitutionLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.InstitutionLabel) ?? "";

        /// <summary>
        /// A mobile number takes precedence. Without one, Noah databases use their own label key,
        /// and others use the plain phone field label.
        /// </summary>
        public string LocalizedPhoneLabel => HasMobile ? LocalizedMobileLabel : IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.MobilePhoneLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Phone) ?? "";

        public string LocalizedPhoneLongLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PhoneLongLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PhoneLongLabel) ?? "";

        /// <summary>
        /// When HasMobile is false, this defers to LocalizedPhoneLabel, whose mobile branch is then
        /// not taken.
        /// </summary>
        public string LocalizedMobileOrPhoneLabel => HasMobile ? LocalizedMobileLabel : LocalizedPhoneLabel;

        public string LocalizedOccupationLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Occupation);

        public string LocalizedMunicipalityLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.Municipal);

        public string LocalizedMothersNameLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_MothersName);

        public string LocalizedMobileLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Mobile);

        public string LocalizedMiddlenameLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Middlename);

        public string LocalizedInsurerLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.HealthInsuranceLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.HealthInsuranceLabel) ?? "";

        public string LocalizedInsuranceNumberLabel => IsNoah ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.ClaimNumberLabelNoah) ?? "" : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.ClaimNumberLabel) ?? "";

        public string LocalizedInitialsLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Initials);

        public string LocalizedFaxLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Fax);

        public string LocalizedExpectedBirthDateLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_ExpectedBirthDate);

        public string LocalizedEmailLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Email);

        public string LocalizedCountyLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_County);

        public string LocalizedCountryLabel => IsGdt ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.CountryLabel) : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Country);

        public string LocalizedCityLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_City);

        /// <summary>
        ///     The localized date of birth label.
        /// </summary>
        public string LocalizedDateOfBirthLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.BirthdayLabel);

        /// <summary>
        ///     The localized billing number label.
        /// </summary>
        public string LocalizedBillingNumberLabel => IsGdt ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.NoOfHealthInsuranceLabel) : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.BillingNumberLabel);

        public string LocalizedAddressLabel => IsGdt ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.StreetLabel) : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Address);

        /// <summary>
        /// Outside GDT, the numbered address labels append a suffix to the shared address label,
        /// e.g. the translated label plus " 2". Address3 and Other1/Other2 follow the same pattern.
        /// </summary>
        public string LocalizedAddress2Label => IsGdt ? TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.ResidenceLabel) : TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Address) + " 2";

        public string LocalizedAddress3Label => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Address) + " 3";

        public string LocalizedGenderLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Gender);

        public string LocalizedOther1Label => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Other) + " 1";

        public string LocalizedOther2Label => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientField_Other) + " 2";

        public string LocalizedCityStateZipLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.CityStateZipLabel) ?? "";

        public string LocalizedZipCityLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.ZipCityLabel) ?? "";

        public string LocalizedHealthInsuranceNumberLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.HealthInsuranceNumberLabel) ?? "";

        public string LocalizedEstablishmentNumberLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.EstablishmentNumberLabel) ?? "";

        public string LocalizedInsuranceStatusLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.InsuranceStatusLabel) ?? "";

        public string LocalizedStatusAdditionLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.StatusAdditionLabel) ?? "";

        public string LocalizedResidenceLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.ResidenceLabel) ?? "";

        public string LocalizedSessionDateLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.SessionDateLabel) ?? "";

        public string LocalizedPatientLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientTitle) ?? "";

        public string LocalizedNoOfHealthInsuranceLabel => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.NoOfHealthInsuranceLabel) ?? "";
        #endregion
        #endregion

        #region Public Methods
        public string PatientInfoTitle => TranslationLanguageReader.Instance.GetString(TranslationStringIDEnum.PatientInfoTitle);

        /// <summary>
        /// This is an iterator, so the values are read when the sequence is enumerated, not when
        /// the property is accessed.
        /// </summary>
        public IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                // Nothing is yielded unless IsModified is true.
                if (IsModified)
                {
                    StringBuilder changedPropertiesBuilder = new StringBuilder();

                    // A field name is listed when the field currently has a value, not only when
                    // it was the field changed.
                    if (!string.IsNullOrWhiteSpace(LastName))
                        changedPropertiesBuilder.Append($"{nameof(LastName)}|");

                    if (!string.IsNullOrWhiteSpace(FirstName))
                        changedPropertiesBuilder.Append($"{nameof(FirstName)}|");

                    if (DateOfBirth.HasValue)
                        changedPropertiesBuilder.Append($"{nameof(DateOfBirth)}|");

                    if (!string.IsNullOrWhiteSpace(Id))
                        changedPropertiesBuilder.Append($"{nameof(Id)}|");

                    // Removes the trailing pipe. For example, LastName and Id set gives
                    // "LastName|Id". At most one tuple is yielded, keyed "PatientProperties".
                    if (changedPropertiesBuilder.Length > 0)
                        yield return new Tuple<string, string>("PatientProperties", changedPropertiesBuilder.Remove(changedPropertiesBuilder.Length - 1, 1).ToString());
                }
            }
        }

        /// <summary>
        /// Checks the file system on every read.
        /// </summary>
        public bool HasAutosaveBackup => File.Exists(BackupFilePath);

        /// <summary>
        /// The path is CommonApplicationData, then the product directory, then the application's
        /// path-friendly name, then "autosave" followed by Id and the Tdt extension. With a null
        /// Id, nothing is inserted between "autosave" and the extension.
        /// </summary>
        private string BackupFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
            DirectoryNames.Dratelio, ApplicationInfo.PathFriendlyName, $"autosave{Id}{FileExtensions.Tdt}");

        /// <summary>
        /// Accepted when the collection can either update existing test data or add or replace it.
        /// </summary>
        public bool AcceptsNewTestData(ITestData testData) => SessionCollectionViewModel.CanUpdateTestData(testData) || SessionCollectionViewModel.CanAddOrReplaceTestData(testData);

        public void HandleNewTestData(ITestData testData) => SessionCollectionViewModel.HandleNewTestData(testData);

        public async Task SaveSessionAsync(SessionViewModel sessionViewModel, string sessionName)
        {
            // Only the current session gets a real report. Any other session gets a generator that
            // completes with null. Passing a delegate leaves the collection to decide when the
            // report is built.
            var reportGenerator = SessionCollectionViewModel.CurrentSessionViewModel == sessionViewModel ? (Func<Task<string>>)GetCurrentSessionReportAsync : () => Task.FromResult(default(string));
            await SessionCollectionViewModel.SaveSessionAsync(sessionViewModel, sessionName, reportGenerator);
        }

        /// <summary>
        /// GetCurrentSessionReport is passed as a delegate to ExtensionMethods.RunOnUiAsync.
        /// </summary>
        public Task<string> GetCurrentSessionReportAsync() => ExtensionMethods.RunOnUiAsync<string>(GetCurrentSessionReport);

        private string GetCurrentSessionReport()
        {
            try
            {
                // Builds a report preview of this patient using the all-users report settings and
                // the print context's template provider. A null print context throws here and
                // lands in the final catch.
                var patientReport = new PairingSessionPreviewViewModel(this, SettingsManager.Get<Settings.AllUsers.Categories.ReportSettings>(),
                    m_printContext.PrintTemplateProvider, MeasurementViewModels.Class.DisplayOptions.Report);

                try
                {
                    // The result is the preview encoded as a base64 XPS string.
                    return patientReport.PrintingService.Document.Preview.ToBase64XpsString();
                }
                catch (Exception e)
                {
                    MessageLogger.Instance.LogError(GetType(), "Failed to create session report.", e);
                    // After logging, the conversion is attempted exactly once more. A second
                    // failure propagates to the outer catch clauses.
                    return patientReport.PrintingService.Document.Preview.ToBase64XpsString();
                }
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory is shown to the user with the PDF out-of-memory error and then
                // rethrown. It must be caught ahead of the general clause below.
                DialogHandler.PromptUserAndLogError(this, ErrorEnum.PDFCreationOutOfMemoryError, e, "Failed to create session report.");
                throw;
            }
            catch (XamlParseException xpe) when (xpe.InnerException is COMException)
            {
                // A XAML parse failure wrapping a COM exception is reported with the same
                // out-of-memory error and also rethrown. Other XAML parse failures fall through to
                // the general clause.
                DialogHandler.PromptUserAndLogError(this, ErrorEnum.PDFCreationOutOfMemoryError, xpe, "Failed to create session report.");
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is reported as fatal, but the exception is swallowed.
                DialogHandler.PromptUserAndLogError(this, ErrorEnum.ApplicationFatal, e, "Failed to create session report.");

                // Callers get null instead of an exception in this case, matching what non-current
                // sessions receive in SaveSessionAsync.
                return null;
            }
        }

        public void TrackChanges()
        {
            // Records events only when the mutable session holds measurements. Otherwise nothing
            // is tracked.
            if (HasUnsavedMeasurement)
            {
                // A single patient DELETE event carries the patient's tracked properties followed
                // by those of the current session.
                Tracker.Instance.TrackEvent("DELETE", "Patient", "Modified (but unsaved) patient was deleted.", null, false, TrackedProperties.Concat(SessionCollectionViewModel.CurrentSessionViewModel.TrackedProperties).ToList());
                // One measurement DELETE event is recorded for each entry in the current session's
                // tracked measurement properties.
                SessionCollectionViewModel.CurrentSessionViewModel.TrackedMeasurementProperties.ForEach(x => Tracker.Instance.TrackEvent("DELETE", "Measurement", "Modified (but unsaved) patient was deleted.", null, true, x.ToList()));
            }
        }

        /// <summary>
        /// Runs the restore on the thread pool via Task.Run.
        /// </summary>
        internal Task RestoreAutosaveBackupAsync() => Task.Run(RestoreAutosaveBackup);
        internal void RestoreAutosaveBackup() => SessionCollectionViewModel.RestoreCurrentSession();

        public void DeleteAutosaveBackup()
        {
            var sessionCollection = SessionCollectionViewModel;

            // Deletes only the current session's backup. It does nothing when there is no current
            // session.
            sessionCollection.CurrentSessionViewModel?.DeleteBackup();
        }

        public void Release()
        {
            // Releases the session collection first, then drops the patient. After this,
            // model-backed getters return null, and setters or InitialSessionId would dereference
            // a null Model.
            SessionCollectionViewModel.Release();
            Model = null;
        }
        #endregion

        /// <summary>
        /// Built once with no patient, no session list and no print context over NullDatabase. Its
        /// UniqueId is Guid.Empty and its Id is null.
        /// </summary>
        public static PatientViewModel NullInstance { get; } = new PatientViewModel(null, null, NullDatabase.Instance, null);
    }
}
