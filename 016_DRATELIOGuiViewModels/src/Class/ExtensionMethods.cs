/*
 * Extension helpers that turn patient data into export file names, display values and labels, and
 * that size bitmaps and answer report layout questions. ToFilePath combines the export folder with
 * ToFileName, which walks the configured file name parts in order and joins each part's value with
 * the delimiter, falling back to "Export" when nothing is produced. The PatientInfoItemEnum value,
 * label and description switches map each item to a property of the patient view model. The
 * description switch defers to the label switch for all but three items. FitsOnHalfPage and the
 * facility checks decide report layout from view model types and report settings.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Rendering;
using DRATELIO.Settings;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using System;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DRATELIO.GuiViewModels.Class
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// A null item maps to None. Otherwise Data must hold a boxed PatientInfoItemEnum or its
        /// underlying integer, or the unboxing cast throws InvalidCastException; a null Data throws
        /// NullReferenceException.
        /// </summary>
        public static PatientInfoItemEnum GetPatientInfoItem(this VisibilityItemViewModel sourceItem)
        {
            if (sourceItem != null)
            {
                return (PatientInfoItemEnum)sourceItem.Data;
            }
            else
            {
                return PatientInfoItemEnum.None;
            }
        }

        /// <summary>
        /// Unlike GetPatientInfoItem there is no null check, so a null item or a null Data throws;
        /// Data must be a boxed FileNamePartEnum or its underlying integer.
        /// </summary>
        public static FileNamePartEnum GetFileNamePart(this VisibilityItemViewModel sourceItem) => (FileNamePartEnum)sourceItem.Data;

        /// <summary>
        /// Feeds the part list and the delimiter stored in the export settings into the array
        /// overload below.
        /// </summary>
        public static string ToFileName(this ExportSettings exportSettings, string fileExtension, PatientViewModel patientViewModel)
            => ToFileName(
                exportSettings.ExportFileNameParts,
                exportSettings.ExportFileNamePartDelimiter,
                fileExtension,
                patientViewModel);

        /// <summary>
        /// The file in the export folder that the exports and the print preview's PDF printer write.
        /// </summary>
        public static string ToFilePath(this ExportSettings exportSettings, string fileExtension, PatientViewModel patientViewModel)
            => System.IO.Path.Combine(exportSettings.ExportDirectory, exportSettings.ToFileName(fileExtension, patientViewModel));

        /// <summary>
        /// Evaluates each part in order and joins the values with the delimiter. For example, parts
        /// PatientId, FirstName3 with delimiter "-" and extension ".pdf", for Id "P42" and first
        /// name "Alexander", give "P42-Ale.pdf".
        /// </summary>
        public static string ToFileName(
            this FileNamePartEnum[] fileNameParts, 
            string delimiter,
            string fileExtension, 
            PatientViewModel patientViewModel)
        {
            // An empty part list gives the fixed name "Export" plus the extension, without reading
            // the patient.
            if (!fileNameParts.Any())
            {
                return "Export" + fileExtension;
            }

            // The first part seeds the builder without a delimiter. SessionDate is taken from the
            // current session's creation date, not from GetLocalizedValue, which would give
            // today's date. With no current session the ?. yields null, and both
            // StringBuilder(null) and Append(null) add nothing.
            var fileName = new StringBuilder((FileNamePartEnum.SessionDate == fileNameParts.First()) ? patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel?.CreateDate.ToString("yyyyMMdd") : patientViewModel.GetLocalizedValue(fileNameParts.First()));
            foreach (var fileNamePart in fileNameParts.Skip(1))
            {
                // Each further part is preceded by the delimiter even when its value is empty or
                // null, so empty values still leave their delimiters in the name.
                fileName.Append(delimiter);
                fileName.Append((FileNamePartEnum.SessionDate == fileNamePart) ? patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel?.CreateDate.ToString("yyyyMMdd") : patientViewModel.GetLocalizedValue(fileNamePart));
            }
            // The fallback fires only when nothing was written at all. With a non-empty delimiter
            // and two or more parts the builder is never empty, so two empty parts joined by "_"
            // yield "_" plus the extension.
            return fileName.Length > 0 ? $"{fileName}{fileExtension}" : "Export" + fileExtension;
        }

        /// <summary>
        /// Maps a patient info item to the patient's display text. Items without a single backing
        /// property are composed here, and any value outside the listed cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetLocalizedValue(this PatientViewModel patientViewModel, PatientInfoItemEnum item)
        {
            switch (item)
            {
                case PatientInfoItemEnum.None:
                    {
                        return string.Empty;
                    }

                case PatientInfoItemEnum.DateOfBirth:
                    {
                        return patientViewModel.LocalizedDateOfBirth;
                    }

                case PatientInfoItemEnum.Gender:
                    {
                        return patientViewModel.LocalizedGender;
                    }

                case PatientInfoItemEnum.Id:
                    {
                        return patientViewModel.Id;
                    }

                case PatientInfoItemEnum.AlternateId:
                    {
                        return patientViewModel.AlternateId;
                    }

                case PatientInfoItemEnum.Insurer:
                    {
                        return patientViewModel.Insurer;
                    }

                case PatientInfoItemEnum.InsuranceNumber:
                    {
                        return patientViewModel.InsuranceNumber;
                    }

                case PatientInfoItemEnum.ReferredBy:
                    {
                        return patientViewModel.ReferredBy;
                    }

                case PatientInfoItemEnum.Physician:
                    {
                        return patientViewModel.Physician;
                    }

                case PatientInfoItemEnum.Occupation:
                    {
                        return patientViewModel.Occupation;
                    }

                case PatientInfoItemEnum.BillingNumber:
                    {
                        return patientViewModel.BillingNumber;
                    }

                case PatientInfoItemEnum.Address:
                    {
                        return patientViewModel.Address;
                    }

                case PatientInfoItemEnum.Address2:
                    {
                        return patientViewModel.Address2;
                    }

                case PatientInfoItemEnum.Address3:
                    {
                        return patientViewModel.Address3;
                    }

                // Without a city the comma is dropped. Trim only removes outer spaces: City "C", a
                // null State and ZipCode "Z" give "C,  Z" with the inner gap kept, while a null
                // City, State "S" and a null ZipCode give "S".
                case PatientInfoItemEnum.CityStateZip:
                    {
                        return (string.IsNullOrEmpty(patientViewModel.City) 
                            ? $"{patientViewModel.State} {patientViewModel.ZipCode}" 
                            : $"{patientViewModel.City}, {patientViewModel.State} {patientViewModel.ZipCode}").Trim();
                    }

                // Trim removes the space left at either end when ZipCode or City is missing; for
                // example, a null ZipCode and City "C" give "C".
                case PatientInfoItemEnum.ZipCity:
                    {
                        return $"{patientViewModel.ZipCode} {patientViewModel.City}".Trim();
                    }

                case PatientInfoItemEnum.ZipCode:
                    {
                        return patientViewModel.ZipCode;
                    }

                case PatientInfoItemEnum.City:
                    {
                        return patientViewModel.City;
                    }

                case PatientInfoItemEnum.Municipal:
                    {
                        return patientViewModel.Municipal;
                    }

                case PatientInfoItemEnum.County:
                    {
                        return patientViewModel.County;
                    }

                case PatientInfoItemEnum.State:
                    {
                        return patientViewModel.State;
                    }

                case PatientInfoItemEnum.Country:
                    {
                        return patientViewModel.Country;
                    }

                // The phone item shows the MobileOrPhone property.
                case PatientInfoItemEnum.Phone:
                    {
                        return patientViewModel.MobileOrPhone;
                    }

                case PatientInfoItemEnum.Email:
                    {
                        return patientViewModel.Email;
                    }

                case PatientInfoItemEnum.Fax:
                    {
                        return patientViewModel.Fax;
                    }

                case PatientInfoItemEnum.Other1:
                    {
                        return patientViewModel.Other1;
                    }

                case PatientInfoItemEnum.Other2:
                    {
                        return patientViewModel.Other2;
                    }
                case PatientInfoItemEnum.HealthInsuranceNumber:
                    {
                        return patientViewModel.HealthInsuranceNumber;
                    }

                case PatientInfoItemEnum.EstablishmentNumber:
                    {
                        return patientViewModel.EstablishmentNumber;
                    }

                case PatientInfoItemEnum.InsuranceStatus:
                    {
                        return patientViewModel.InsuranceStatus;
                    }

                case PatientInfoItemEnum.StatusAddition:
                    {
                        return patientViewModel.StatusAddition;
                    }

                case PatientInfoItemEnum.Residence:
                    {
                        return patientViewModel.Residence;
                    }

                case PatientInfoItemEnum.Name:
                    {
                        return patientViewModel.Name;
                    }

                // SessionDate has a label but no patient-based value here; ToFileName takes the
                // date from the current session instead.
                case PatientInfoItemEnum.SessionDate:
                {
                    return string.Empty;
                }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Returns the caption shown beside each value from GetLocalizedValue; values outside the
        /// listed cases throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetLocalizedLabel(this PatientViewModel patientViewModel, PatientInfoItemEnum item)
        {
            switch (item)
            {
                case PatientInfoItemEnum.None:
                    {
                        return string.Empty;
                    }

                case PatientInfoItemEnum.DateOfBirth:
                    {
                        return patientViewModel.LocalizedDateOfBirthLabel;
                    }

                case PatientInfoItemEnum.Gender:
                    {
                        return patientViewModel.LocalizedGenderLabel;
                    }

                case PatientInfoItemEnum.Id:
                    {
                        return patientViewModel.LocalizedIdLabel;
                    }

                case PatientInfoItemEnum.AlternateId:
                    {
                        return patientViewModel.LocalizedAlternateIdLabel;
                    }

                case PatientInfoItemEnum.Insurer:
                    {
                        return patientViewModel.LocalizedInsurerLabel;
                    }

                case PatientInfoItemEnum.InsuranceNumber:
                    {
                        return patientViewModel.LocalizedInsuranceNumberLabel;
                    }

                case PatientInfoItemEnum.ReferredBy:
                    {
                        return patientViewModel.LocalizedReferredByLabel;
                    }

                case PatientInfoItemEnum.Physician:
                    {
                        return patientViewModel.LocalizedPhysicianLabel;
                    }

                case PatientInfoItemEnum.Occupation:
                    {
                        return patientViewModel.LocalizedOccupationLabel;
                    }

                case PatientInfoItemEnum.BillingNumber:
                    {
                        return patientViewModel.LocalizedBillingNumberLabel;
                    }

                case PatientInfoItemEnum.Address:
                    {
                        return patientViewModel.LocalizedAddressLabel;
                    }

                case PatientInfoItemEnum.Address2:
                    {
                        return patientViewModel.LocalizedAddress2Label;
                    }

                case PatientInfoItemEnum.Address3:
                    {
                        return patientViewModel.LocalizedAddress3Label;
                    }

                // The three city-based items share the plain city label; GetLocalizedDescription
                // gives CityStateZip and ZipCity their own longer texts.
                case PatientInfoItemEnum.CityStateZip:
                case PatientInfoItemEnum.ZipCity:
                case PatientInfoItemEnum.City:
                    {
                        return patientViewModel.LocalizedCityLabel;
                    }

                case PatientInfoItemEnum.ZipCode:
                    {
                        return patientViewModel.LocalizedZipCodeLabel;
                    }

                case PatientInfoItemEnum.Municipal:
                    {
                        return patientViewModel.LocalizedMunicipalityLabel;
                    }

                case PatientInfoItemEnum.County:
                    {
                        return patientViewModel.LocalizedCountyLabel;
                    }

                case PatientInfoItemEnum.State:
                    {
                        return patientViewModel.LocalizedStateLabel;
                    }

                case PatientInfoItemEnum.Country:
                    {
                        return patientViewModel.LocalizedCountryLabel;
                    }

                case PatientInfoItemEnum.Phone:
                    {
                        return patientViewModel.LocalizedPhoneLabel;
                    }

                case PatientInfoItemEnum.Email:
                    {
                        return patientViewModel.LocalizedEmailLabel;
                    }

                case PatientInfoItemEnum.Fax:
                    {
                        return patientViewModel.LocalizedFaxLabel;
                    }

                case PatientInfoItemEnum.Other1:
                    {
                        return patientViewModel.LocalizedOther1Label;
                    }

                case PatientInfoItemEnum.Other2:
                    {
                        return patientViewModel.LocalizedOther2Label;
                    }

                case PatientInfoItemEnum.HealthInsuranceNumber:
                    {
                        return patientViewModel.LocalizedHealthInsuranceNumberLabel;
                    }

                case PatientInfoItemEnum.EstablishmentNumber:
                    {
                        return patientViewModel.LocalizedEstablishmentNumberLabel;
                    }

                case PatientInfoItemEnum.InsuranceStatus:
                    {
                        return patientViewModel.LocalizedInsuranceStatusLabel;
                    }

                case PatientInfoItemEnum.StatusAddition:
                    {
                        return patientViewModel.LocalizedStatusAdditionLabel;
                    }

                case PatientInfoItemEnum.Residence:
                    {
                        return patientViewModel.LocalizedResidenceLabel;
                    }
                case PatientInfoItemEnum.SessionDate:
                    {
                        return patientViewModel.LocalizedSessionDateLabel;
                    }
                // Name is captioned with the generic patient label.
                case PatientInfoItemEnum.Name:
                    {
                        return patientViewModel.LocalizedPatientLabel;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Gives a fuller caption where one exists. Only CityStateZip, ZipCity and Phone differ;
        /// every other item, including the throwing default, goes through GetLocalizedLabel.
        /// </summary>
        public static string GetLocalizedDescription(this PatientViewModel patientViewModel, PatientInfoItemEnum item)
        {
            switch (item)
            {
                
                case PatientInfoItemEnum.CityStateZip:
                {
                    return patientViewModel.LocalizedCityStateZipLabel;
                }

                case PatientInfoItemEnum.ZipCity:
                {
                    return patientViewModel.LocalizedZipCityLabel;
                }

                case PatientInfoItemEnum.Phone:
                {
                    return patientViewModel.LocalizedPhoneLongLabel;
                }

                default:
                {
                    return GetLocalizedLabel(patientViewModel, item);
                }
            }
        }

        /// <summary>
        /// The three-letter variants append the translated three-letter note in parentheses to the
        /// base label. Examiner labels come from LanguageReader, not from the patient view model;
        /// unlisted parts throw.
        /// </summary>
        public static string GetLocalizedLabel(this PatientViewModel patientViewModel, FileNamePartEnum fileNamePart)
        {
            switch (fileNamePart)
            {
                case FileNamePartEnum.LastName:
                    {
                        return patientViewModel.LocalizedLastNameLabel;
                    }
                case FileNamePartEnum.FirstName:
                    {
                        return patientViewModel.LocalizedFirstNameLabel;
                    }
                case FileNamePartEnum.DateOfBirth:
                    {
                        return patientViewModel.LocalizedDateOfBirthLabel;
                    }
                case FileNamePartEnum.PatientId:
                    {
                        return patientViewModel.LocalizedIdLabel;
                    }
                case FileNamePartEnum.SessionDate:
                    {
                        return patientViewModel.LocalizedSessionDateLabel;
                    }
                case FileNamePartEnum.FirstName3:
                    {
                        return $"{patientViewModel.LocalizedFirstNameLabel} ({LanguageReader.Instance.GetString(StringIDEnum.ThreeLetterNaming)})";
                    }
                case FileNamePartEnum.LastName3:
                    {
                        return $"{patientViewModel.LocalizedLastNameLabel} ({LanguageReader.Instance.GetString(StringIDEnum.ThreeLetterNaming)})";
                    }
                case FileNamePartEnum.Examiner:
                    {
                        return LanguageReader.Instance.GetString(StringIDEnum.Common_Examiner);
                    }
                case FileNamePartEnum.Examiner3:
                    {
                        return $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Examiner)} ({LanguageReader.Instance.GetString(StringIDEnum.ThreeLetterNaming)})";
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException(nameof(fileNamePart), fileNamePart, null);
                    }
            }
        }

        /// <summary>
        /// Gives the raw text of one file name part. Values may be null, and the builder in
        /// ToFileName treats null as empty.
        /// </summary>
        public static string GetLocalizedValue(this PatientViewModel patientViewModel, FileNamePartEnum fileNamePart)
        {
            string examiner;
            switch (fileNamePart)
            {
                case FileNamePartEnum.LastName:
                    {
                        return patientViewModel.LastName;
                    }
                case FileNamePartEnum.FirstName:
                    {
                        return patientViewModel.FirstName;
                    }
                case FileNamePartEnum.DateOfBirth:
                    {
                        // yyyyMMdd sorts lexically in date order; a missing birth date gives an
                        // empty part.
                        return patientViewModel.DateOfBirth.HasValue ? patientViewModel.DateOfBirth.Value.ToString("yyyyMMdd") : string.Empty;
                    }
                case FileNamePartEnum.PatientId:
                    {
                        return patientViewModel.Id;
                    }
                // Returns today's date, not the session's. ToFileName never reaches this case
                // because it handles SessionDate itself.
                case FileNamePartEnum.SessionDate:
                    {
                        return DateTime.Today.ToString("yyyyMMdd");
                    }
                // Keeps at most the first three characters: "Alexander" gives "Ale", "Al" stays
                // "Al", and null stays null.
                case FileNamePartEnum.FirstName3:
                    {
                        return patientViewModel.FirstName?.Length > 3 ? patientViewModel.FirstName?.Substring(0, 3) : patientViewModel.FirstName;
                    }
                case FileNamePartEnum.LastName3:
                    {
                        return patientViewModel.LastName?.Length > 3 ? patientViewModel.LastName?.Substring(0, 3) : patientViewModel.LastName;
                    }
                // This is null when there is no current session.
                case FileNamePartEnum.Examiner:
                    {
                        return patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel?.Examiner;
                    }
                case FileNamePartEnum.Examiner3:
                    {
                        // Coalescing to empty lets the length check run without a null test, so
                        // having no session gives an empty part rather than null.
                        examiner = patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel?.Examiner ?? string.Empty;
                        return examiner.Length > 3 ? examiner.Substring(0, 3) : examiner;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException(nameof(fileNamePart), fileNamePart, null);
                    }
            }
        }

        /// <summary>
        /// Returns a uniformly scaled view whose larger side fits maxPixelDimension. Images already
        /// within the limit come back as the same instance.
        /// </summary>
        internal static BitmapSource ScaleDownTo(this BitmapSource source, double maxPixelDimension)
        {
            var scaleFactor = 1.0;
            if (source.PixelWidth > maxPixelDimension)
            {
                // When the width is over the limit, the larger side decides. For example,
                // 2000x1000 with a limit of 500 gives 500/2000 = 0.25, which makes 500x250. Taking
                // the maximum also covers an image that is taller than it is wide.
                scaleFactor = maxPixelDimension / Math.Max(source.PixelWidth, source.PixelHeight);
            }
            else if (source.PixelHeight > maxPixelDimension)
            {
                // Here only the height exceeds the limit: 400x800 with a limit of 500 gives 0.625,
                // which makes 250x500.
                scaleFactor = maxPixelDimension / source.PixelHeight;
            }
            // The same factor on both axes keeps the aspect ratio, and a factor of 1.0 returns the
            // source untouched.
            return scaleFactor < 1.0 ? new TransformedBitmap(source, new ScaleTransform(scaleFactor, scaleFactor)) : source;
        }

        /// <summary>
        /// Decides whether a view model's content fits on half a report page. Cases are tried top
        /// to bottom, so the guarded TestDataViewModel cases must stay above the unguarded one,
        /// which accepts every other test data view model. A null input gives false, and any
        /// unlisted type throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool FitsOnHalfPage(this BaseViewModel baseViewModel)
        {
            switch (baseViewModel)
            {
                case TestDataViewModel tdVm when tdVm.MeasurementType == MeasurementTypeEnum.FreiburgerAudiometry:
                    // A Freiburger table fits with up to 10 rows; 11 rows need a full page.
                    return tdVm.FreiburgerAudiometryTableRowCount <= 10;

                // Speech and QuickSIN tables are limited to 20 rows only in landscape display.
                // Under any other display type they fall through to the generic case and always
                // fit.
                case TestDataViewModel tdVm when tdVm.MeasurementType == MeasurementTypeEnum.SpeechAudiometry && DisplayTypeEnum.Landscape == tdVm.DeviceViewModel.SettingsViewModel.DisplayType:
                    return tdVm.SpeechAudiometryTableRowCount <= 20;

                case TestDataViewModel tdVm when tdVm.MeasurementType == MeasurementTypeEnum.QuickSinTest && DisplayTypeEnum.Landscape == tdVm.DeviceViewModel.SettingsViewModel.DisplayType:
                    return tdVm.QuickSinAudiometryTableRowCount <= 20;

                case TestDataViewModel _:
                    return true;

                case DualTympReflexStackViewModel _:
                    return false;

                case ReflexStackViewModel _:
                    return true;

                // This fits while DistinctEarSidesAndReflexModes is 3 or less.
                case ReflexDecayStackViewModel m:
                    return m.DistinctEarSidesAndReflexModes <= 3;

                case DualSisiViewModel _:
                    return true;

                case null:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The conditional operator binds more loosely than ||, so the else branch is the whole
        /// "any info text or a logo" expression. In logo-only mode the four text fields are ignored
        /// and only a logo counts.
        /// </summary>
        public static bool HasAnyFacilityInfos(this ReportSettings reportSettings) =>
            reportSettings.ShowFacilityLogoOnly
                ? HasFacilityLogo(reportSettings)
                : !(string.IsNullOrEmpty(reportSettings.FacilityInfo1) && string.IsNullOrEmpty(reportSettings.FacilityInfo2) &&
                string.IsNullOrEmpty(reportSettings.FacilityInfo3) && string.IsNullOrEmpty(reportSettings.FacilityInfo4))
                || HasFacilityLogo(reportSettings);

        /// <summary>
        /// A null settings object, a null buffer and an empty buffer all count as no logo.
        /// </summary>
        internal static bool HasFacilityLogo(this ReportSettings reportSettings) => reportSettings?.ImageBuffer != null && reportSettings.ImageBuffer.Any();
    }
}
