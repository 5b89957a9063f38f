/*
 * Backs the settings view: every property reads and writes the shared ConversionSettings and
 * GeneralSettings, so the values chosen here are the ones the conversion reads later. Setting the
 * database directory, typed or picked through the folder dialog, checks its characters and stores
 * it even when invalid. ValidatePath is the stricter check, run before the patients are loaded:
 * the directory must hold a patient.dbf and be readable.
 */
using System;
using System.IO;
using System.Windows.Input;
using DBConverter.Enums;
using DBConverter.Interfaces;
using DBConverter.Settings;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DBConverter.ViewModels
{
    /// <summary>
    /// A settings page whose path errors are kept by ValidatingViewModel under the name
    /// DratelioDbDirPath.
    /// </summary>
    internal class SettingsViewModel : ValidatingViewModel, ISelectable
    {
        private readonly IDialogService m_dialogService;

        /// <summary>
        /// False until the first character check runs, which happens in the DratelioDbDirPath
        /// setter or in Select.
        /// </summary>
        private bool m_areValidPathChars;

        public SettingsViewModel(IDialogService dialogService)
        {
            // A missing dialog service is logged and then rejected with an ArgumentException that
            // carries the DB10 text.
            if (null == dialogService)
            {
                MessageLogger.Log(LogLevel.Error, this, Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_dialogService = dialogService;
        }

        public string WindowHeader => "Settings";

        /// <summary>
        /// The two sources of the patient id; the first is the insurance number.
        /// </summary>
        public string[] InsuranceNumberSourceName { get; } = { "Insurance-No", "Patient-No" };

        public LanguageItem[] Languages => LanguageProvider.SessionsLanguages;

        public LanguageItem SelectedLanguage
        {
            // Returns null when the stored language is not among the session languages.
            get => Array.Find(Languages, item => item.Language == SettingsManager.Get<GeneralSettings>().Language);
            set
            {
                SettingsManager.Get<GeneralSettings>().Language = value.Language;
                OnPropertyChanged();
            }
        }

        public string DratelioDbDirPath
        {
            get => SettingsManager.Get<ConversionSettings>().DbDirPath;
            set
            {
                // Running the check clears every current error, including the one ValidatePath may
                // have set.
                ValidatePathChars(value);
                SettingsManager.Get<ConversionSettings>().DbDirPath = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read of this property creates a new SimpleCommand.
        /// </summary>
        public ICommand FolderBrowserDialogCommand => new SimpleCommand(BrowseForDatabaseDirectory, "Browse through the directory structure");

        /// <summary>
        /// True while the characters of the directory path are valid.
        /// </summary>
        public bool AreValidPathChars
        {
            get => m_areValidPathChars;
            private set
            {
                m_areValidPathChars = value;
                OnPropertyChanged();
            }
        }

        public string SelectedInsuranceNumberSource
        {
            // Index 0 is used when the insurance number is the source; for example, true gives
            // "Insurance-No" and false gives "Patient-No".
            get => InsuranceNumberSourceName[SettingsManager.Get<ConversionSettings>().InsuranceNumberIsSource ? 0 : 1];
            set
            {
                // Any value other than "Insurance-No", null included, selects the patient number.
                SettingsManager.Get<ConversionSettings>().InsuranceNumberIsSource = value == InsuranceNumberSourceName[0];
                OnPropertyChanged();
            }
        }

        public bool EarSideIsInterchanged
        {
            get => SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
            set
            {
                SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged = value;
                OnPropertyChanged();
            }
        }

        public bool IsPreviewCreated
        {
            get => SettingsManager.Get<ConversionSettings>().PreviewIsCreated;
            set
            {
                SettingsManager.Get<ConversionSettings>().PreviewIsCreated = value;
                OnPropertyChanged();
            }
        }

        public bool IsReportGenerated
        {
            get => SettingsManager.Get<ConversionSettings>().ReportIsGenerated;
            set
            {
                SettingsManager.Get<ConversionSettings>().ReportIsGenerated = value;
                OnPropertyChanged();
            }
        }

        public bool IsMeasurementStatusDisplayed
        {
            get => SettingsManager.Get<ConversionSettings>().MeasurementStatusIsDisplayed;
            set
            {
                SettingsManager.Get<ConversionSettings>().MeasurementStatusIsDisplayed = value;
                OnPropertyChanged();
            }
        }

        public bool IsReflexReversed
        {
            get => SettingsManager.Get<ConversionSettings>().ReflexIsReversed;
            set
            {
                SettingsManager.Get<ConversionSettings>().ReflexIsReversed = value;
                OnPropertyChanged();
            }
        }

        public bool IsReflexTableModeView
        {
            get => SettingsManager.Get<ConversionSettings>().ReflexIsTableModeView;
            set
            {
                SettingsManager.Get<ConversionSettings>().ReflexIsTableModeView = value;
                OnPropertyChanged();
            }
        }

        public bool IsReflexDecayReversed
        {
            get => SettingsManager.Get<ConversionSettings>().ReflexDecayIsReversed;
            set
            {
                SettingsManager.Get<ConversionSettings>().ReflexDecayIsReversed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Checks the stored path again whenever the page is shown.
        /// </summary>
        public void Select()
        {
            // Rechecking on each show also clears the errors of an earlier ValidatePath.
            ValidatePathChars(DratelioDbDirPath);
        }

        /// <summary>
        /// True when the directory holds a patient.dbf and can be read; otherwise the reason is
        /// the error of DratelioDbDirPath.
        /// </summary>
        internal bool ValidatePath()
        {
            // Clearing first leaves at most one error: the one from the check that fails.
            ClearErrors();

            // File.Exists returns false instead of throwing for an invalid or unreadable path, so
            // those paths also end here with DB14.
            if (!File.Exists(Path.Combine(DratelioDbDirPath, "patient.dbf")))
            {
                AddError(nameof(DratelioDbDirPath), Properties.Resources.DB14);
                return false;
            }

            try
            {
                // The file list is thrown away; the call only tests whether the directory can be
                // read.
                Directory.GetFiles(DratelioDbDirPath);
            }
            catch (UnauthorizedAccessException)
            {
                // An access error gets the localized FS03 text, and every other exception shows
                // its own message.
                AddError(nameof(DratelioDbDirPath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS03));
                return false;
            }
            catch (Exception exception)
            {
                AddError(nameof(DratelioDbDirPath), exception.Message);
                return false;
            }

            return true;
        }

        private void ValidatePathChars(string dirPath)
        {
            // Starts from a clean state, so errors from earlier checks do not pile up.
            ClearErrors();
            AreValidPathChars = true;

            // FS01 is added only when both checks fail.
            if (!dirPath.IsValidFilePathStart() && !dirPath.IsValidFilePath())
            {
                AreValidPathChars = false;
                AddError(nameof(DratelioDbDirPath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS01));
            }

            // This check is independent of the one above, so a single path can collect both FS01
            // and FS02.
            if (!dirPath.IsRootedFilePath())
            {
                AreValidPathChars = false;
                AddError(nameof(DratelioDbDirPath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS02));
            }
        }

        private void BrowseForDatabaseDirectory()
        {
            // The dialog opens at the current path and falls back to the My Computer folder.
            var settings = new DirectoryDialogSettings
            {
                InitialDirectory = DratelioDbDirPath,
                FallbackDirectory = Environment.SpecialFolder.MyComputer.GetFolderPath(),
                Title = "Select the directory of the DRATELIO database"
            };

            // A cancelled dialog leaves the path as it is. A chosen directory goes through the
            // setter, so it is checked and stored.
            if (m_dialogService.SelectDirectory(settings, out var selectedDirectory))
            {
                DratelioDbDirPath = selectedDirectory;
            }
        }
    }
}
