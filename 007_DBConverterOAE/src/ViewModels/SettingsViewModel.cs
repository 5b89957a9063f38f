/*
 * Backs the settings view: every property reads and writes the shared ConversionSettings and
 * GeneralSettings objects from SettingsManager, so the values chosen here are the ones the
 * database connectors read later. On construction, an empty stored path is filled with a default,
 * looked for first in an EroScan.ini file and then in a registry value. Setting the path, whether
 * typed or picked through the file dialog command, checks its characters, stores it even when
 * invalid, and notifies both the path and IsDratelioDb. ValidatePath is the stricter check that the
 * file exists and that its access control can be read, and it clears earlier errors first.
 */
using DRATELIO.LoggingLib;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DBConverterOAE.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using DRATELIO.DataManagement.Enums;
using DRATELIO.Data.TestDataLib.Enums;
using System.IO;
using DBConverterOAE.Class;
using DBConverterOAE.Enums;
using DBConverterOAE.Interfaces;
using static DRATELIO.LoggingLib.MessageLogger;

namespace DBConverterOAE.ViewModels
{
    /// <summary>
    /// ViewModel for settings view.
    /// </summary>
    internal class SettingsViewModel : ValidatingViewModel, ISelectable
    {
        #region private members

        /// <summary>
        /// CommonDialogService instance.
        /// </summary>
        private readonly ICommonDialogService m_commonDialogService;

        /// <summary>
        /// True if the path for database is valid, false otherwise.
        /// </summary>
        private bool m_areValidPathChars;

        #endregion


        #region public members

        /// <summary>
        /// Possible sources for the insurance number.
        /// (Used for Dratelio-Dbs only)
        /// </summary>
        public string[] InsuranceNumberSourceName { get; } = { "Insurance-No", "Client-No in insurance" };

        #endregion


        #region constructor

        /// <summary>
        /// Initializes a new instance of <see cref="SettingsViewModel"/> class.
        /// </summary>
        /// <param name="commonDialogService">Operating system file dialog service.</param>
        public SettingsViewModel(ICommonDialogService commonDialogService)
        {
            // The dialog service is needed later by BrowseForDatabaseFile. A null service is
            // logged as an error and rejected with the DB10 resource message before any setting is
            // touched.
            if (null == commonDialogService)
            {
                Log(
                    LevelEnum.Error,
                    this,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()),
                    null,
                    ".ctor",
                    "C:\\agent\\_work\\5\\s\\DBConverterOAE\\Tools\\DBConverterOAE\\DBConverterOAE\\ViewModels\\SettingsViewModel.cs",
                    76);

                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            // Only an empty stored path is replaced, so a path kept from an earlier run stays. If
            // neither lookup finds an existing file, the stored value is set to the empty string
            // again.
            if (SettingsManager
                .Get<ConversionSettings>()
                .DbFilePath
                .IsNullOrEmpty())
            {
                SettingsManager.Get<ConversionSettings>().DbFilePath = GetDbFilePath();
            }

            m_commonDialogService = commonDialogService;
        }

        #endregion


        #region properties

        #region language settings

        /// <summary>
        /// Gets the languages, the user can choose from.
        /// </summary>
        public LanguageItem[] Languages
        {
            get
            {
                return LanguageProvider.SessionsLanguages;
            }
        }

        /// <summary>
        /// Gets and sets the selected language as LanguageItem.
        /// </summary>
        public LanguageItem SelectedLanguage
        {
            get
            {
                // Single throws when no item, or more than one item, carries the stored language,
                // so GeneralSettings.Language must match exactly one entry of SessionsLanguages.
                return Languages.Single(item => item.Language == SettingsManager.Get<GeneralSettings>().Language);
            }

            set
            {
                // There is no equality check here, so assigning the current language still raises
                // the change notification.
                SettingsManager.Get<GeneralSettings>().Language = value.Language;

                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }

        #endregion


        #region database settings

        /// <summary>
        /// Gets and sets the "INSURANCE NO"/"CLIENT NO IN INSURANCE" to a temporary variable (for WPF).
        /// </summary>
        public string SelectedInsuranceNumberSource
        {
            // The stored flag maps to a display string: true gives "Insurance-No" and false gives
            // "Client-No in insurance".
            get => ToInsuranceNumberSourceName(SettingsManager.Get<ConversionSettings>().IsInsuranceNumberSource);


            set
            {
                // ToBoolean treats any string other than "Insurance-No" as false. Selecting
                // "Client-No in insurance" while the flag is true therefore stores false and
                // notifies, while an unchanged value returns without notifying.
                if (ToBoolean(value) == SettingsManager.Get<ConversionSettings>().IsInsuranceNumberSource)
                {
                    return;
                }

                SettingsManager.Get<ConversionSettings>().IsInsuranceNumberSource = ToBoolean(value);

                OnPropertyChanged(nameof(SelectedInsuranceNumberSource));
            }
        }

        /// <summary>
        /// Gets and sets the path for the dratelio database to a temporary variable (for WPF).
        /// </summary>
        public string DratelioDbFilePath
        {
            get => SettingsManager.Get<ConversionSettings>().DbFilePath;


            set
            {
                // The character checks run first and replace the error list, but the value is
                // stored whatever their outcome, so an invalid path still ends up in the settings.
                ValidatePathChars(value);

                SettingsManager.Get<ConversionSettings>().DbFilePath = value;

                OnPropertyChanged(nameof(DratelioDbFilePath));
                // IsDratelioDb is computed from the stored path, so it must be notified again
                // whenever the path changes.
                OnPropertyChanged(nameof(IsDratelioDb));
            }
        }

        #endregion


        /// <summary>
        /// Gets the FolderBrowserDialog for DRATELIO database.
        /// </summary>
        public ICommand FolderBrowserDialogCommand => new SimpleCommand(BrowseForDatabaseFile, "Browse through the directory structure");

        /// <summary>
        /// Window header.
        /// </summary>
        public string WindowHeader => "Settings";

        /// <summary>
        /// True if the DRATELIO database path is valid, false otherwise.
        /// </summary>
        public bool AreValidPathChars
        {
            get
            {
                return m_areValidPathChars;
            }

            // Only ValidatePathChars sets this. Every assignment raises a notification, even when
            // the value is unchanged.
            private set
            {
                m_areValidPathChars = value;
                OnPropertyChanged(nameof(AreValidPathChars));
            }
        }

        /// <summary>
        /// True if the preview has ever been created, False otherwise.
        /// </summary>
        public bool IsPreviewCreated
        {
            get => SettingsManager.Get<ConversionSettings>().PreviewIsCreated;


            set
            {
                // An unchanged value is neither stored nor notified; the GraphType and
                // insurance-source setters follow the same rule.
                if (value == SettingsManager.Get<ConversionSettings>().PreviewIsCreated)
                {
                    return;
                }

                SettingsManager.Get<ConversionSettings>().PreviewIsCreated = value;

                OnPropertyChanged(nameof(IsPreviewCreated));
            }
        }

        /// <summary>
        /// True if the report has been generated, False otherwise.
        /// </summary>
        public bool IsReportGenerated
        {
            get => SettingsManager.Get<ConversionSettings>().ReportIsGenerated;


            set
            {
                if (value == SettingsManager.Get<ConversionSettings>().ReportIsGenerated)
                {
                    return;
                }

                SettingsManager.Get<ConversionSettings>().ReportIsGenerated = value;

                OnPropertyChanged(nameof(IsReportGenerated));
            }
        }

        /// <summary>
        /// Gets and sets the DisplayMode.
        /// </summary>
        public InstrumentGraphType GraphType
        {
            get => SettingsManager.Get<ConversionSettings>().GraphType;


            set
            {
                if (value == SettingsManager.Get<ConversionSettings>().GraphType)
                {
                    return;
                }

                SettingsManager.Get<ConversionSettings>().GraphType = value;

                OnPropertyChanged(nameof(GraphType));
            }
        }

        /// <summary>
        /// Gets the info if the selected database is a dratelio database.
        /// </summary>
        public bool IsDratelioDb
        {
            get
            {
                // This is recomputed on every read and checks the file system for the database
                // file and for a patient.dbf in its directory. A missing file gives Unknown and
                // therefore false.
                var value = DatabaseConnectorFactory.GetTypeDbSource(SettingsManager.Get<ConversionSettings>().DbFilePath);

                return TypeDbSource.DratelioDb == value;
            }
        }

        #endregion

        /// <summary>
        /// Enumeration with corresponding indexes that matches the <see cref="InsuranceNumberSourceName"/> array.
        /// </summary>
        private enum SourceInsuranceNumberEnum : int
        {
            /// <summary>
            /// The numeric values 0 and 1 serve as indexes into InsuranceNumberSourceName, so the
            /// order of these members and the order of that array must match.
            /// </summary>
            InsuranceNumber,
            ClientNumberInsurance
        }

        #region logic functions

        /// <summary>
        /// Gets the default value for the path to the database file.
        /// </summary>
        /// <returns>The path of the database to convert.</returns>
        private string GetDbFilePath()
        {
            // The EroScan.ini entry is tried first and the registry value second. A candidate is
            // accepted only if it is non-empty and names an existing file; otherwise the empty
            // string is returned.
            string path;

            // Get path of EroScan database.
            path = GetEroScanDbFilePath();

            if (!path.IsNullOrEmpty() && File.Exists(path))
            {
                return path;
            }

            // Get path of Etymotics database.
            path = GetEtymoticsDbFilePath();

            if (!path.IsNullOrEmpty() && File.Exists(path))
            {
                return path;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the path of the Etymotics DB from the installation location from the registry.
        /// </summary>
        /// <returns> The full path of the DB, from the registry. </returns>
        private string GetEtymoticsDbFilePath()
        {
            // The key is opened read-only. A missing key makes key null and a missing value falls
            // back to the empty string, so the result is never null.
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\DRATELIO\ERO•SCAN", false);

            return key?.GetValue("CurrentDatabaseFileName", string.Empty).ToString() ?? string.Empty;
        }

        /// <summary>
        /// Gets the path of the EroScan DB from the installation location in EroScan.ini.
        /// The file path that is loaded might be empty.
        /// </summary>
        /// <returns> The full path of the EroScan DB, found in local EroScan.ini. </returns>
        private string GetEroScanDbFilePath()
        {
            const string ITEM_NAME = @"db path and name";

            var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Dratelio\EroScan\EroScan.ini";

            // Without the ini file there is no candidate, and GetDbFilePath moves on to the
            // registry value.
            if (!File.Exists(path))
            {
                return string.Empty;
            }

            // The whole file is split on newline characters with empty lines dropped. The first
            // line containing the item name is taken, and the text from index ITEM_NAME.Length + 1
            // onward is returned without its quotes, which skips the item name plus one separator
            // such as "=". When no line matches, the result is the empty string.
            using (var reader = new StreamReader(path))
            {
                // filePath is expected to be in on of the lines since it is left in there by EroScan
                string[] iniFileContent = reader.ReadToEnd().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // filePath has some format like "db path and name=\"----db file path here----\""
                // we need to extract "----db file path here----"
                return iniFileContent.FirstOrDefault(line => line.Contains(ITEM_NAME))?.Substring(ITEM_NAME.Length + 1).Trim('"') ?? string.Empty;
            }
        }

        /// <summary>
        /// Checks if the there are read permissions on the database file.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if path is found,
        /// <see langword="false"/> otherwise.
        /// </returns>
        private bool CheckReadPermissionsOfDbFilePath()
        {
            try
            {
                // GetAccessControl is called only as a probe and its result is discarded. An
                // access refusal becomes the localized FS03 error, and any other exception adds
                // its own message as the error on DratelioDbFilePath.
                new DirectoryInfo(DratelioDbFilePath).GetAccessControl();
            }
            catch (UnauthorizedAccessException)
            {
                // The user does not have read permission on directory, but he can browse the tree.
                AddError(nameof(DratelioDbFilePath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS03));
                return false;
            }
            catch (Exception exception)
            {
                // Something else went wrong, report the message.
                AddError(nameof(DratelioDbFilePath), exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the database file exists.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if file exists,
        /// <see langword="false"/> otherwise.
        /// </returns>
        private bool CheckExistenceOfDbFile()
        {
            if (File.Exists(DratelioDbFilePath))
            {
                return true;
            }

            // A missing file records the DB14 resource text as the path's error and reports false.
            AddError(nameof(DratelioDbFilePath), Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB14.ToString()));

            return false;
        }

        /// <summary>
        /// Checks sanity of the entered path.
        /// Is case-(in)sensitive with file-/directory-name.
        /// </summary>
        /// <returns>
        /// True,   if the path seems to be valid.
        /// False,  otherwise.
        /// </returns>
        internal bool ValidatePath()
        {
            // Reset error information.
            ClearErrors();

            // ClearErrors runs first, so any character errors left by ValidatePathChars are
            // dropped. Because && short-circuits, the permission probe runs, and can add an error,
            // only once the file is known to exist.
            return CheckExistenceOfDbFile()
                && CheckReadPermissionsOfDbFilePath();
        }

        /// <summary>
        /// Checks the given path string for invalid characters.
        /// Leaves extensions in place.
        /// Does not throw or log.
        /// </summary>
        /// <param name="filePath">The path to check for invalid characters.</param>
        private void ValidatePathChars(string filePath)
        {
            // Reset error information.
            ClearErrors();
            // The flag starts as valid. Each failed check below flips it and adds its own error,
            // so FS01 and FS02 can both be present at once.
            AreValidPathChars = true;

            // An FS01 error needs both character checks to fail; passing either one is enough.
            if (false == filePath.IsValidFilePathStart()
                && false == filePath.IsValidFilePath())
            {
                AreValidPathChars = false;

                AddError(nameof(DratelioDbFilePath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS01));
            }

            // A relative path fails here even when its characters are acceptable.
            if (false == filePath.IsRootedFilePath())
            {
                AreValidPathChars = false;

                AddError(nameof(DratelioDbFilePath), LanguageReader.Instance.GetString(StringIDEnum.Error_FS02));
            }
        }

        /// <summary>
        /// Evaluates the string as true (<see langword="true"/>) or false (<see langword="false"/>).
        /// </summary>
        /// <param name="sourceInsuranceNumber">The source for insurance number: <see cref="SelectedInsuranceNumberSource"/> in string.</param>
        /// <returns>The evaluated boolean.</returns>
        private bool ToBoolean(string sourceInsuranceNumber) => sourceInsuranceNumber == InsuranceNumberSourceName[(int)SourceInsuranceNumberEnum.InsuranceNumber];

        /// <summary>
        /// Evaluates the boolean value as true ("INSURANCE NO") or false ("CLIENT NO IN INSURANCE").
        /// </summary>
        /// <param name="isSourceInsuranceNumber">The source for insurance number as boolean.</param>
        /// <returns>The evaluated as string.</returns>
        private string ToInsuranceNumberSourceName(bool isSourceInsuranceNumber)
        {
            if (isSourceInsuranceNumber)
            {
                return InsuranceNumberSourceName[(int)SourceInsuranceNumberEnum.InsuranceNumber];
            }

            return InsuranceNumberSourceName[(int)SourceInsuranceNumberEnum.ClientNumberInsurance];
        }

        /// <summary>
        /// Sets the path of the Dratelio database.
        /// </summary>
        private void BrowseForDatabaseFile()
        {
            // TryPathMethod yields the empty string when Path.GetExtension throws, and
            // GetExtension returns empty for a path without an extension; both cases fall back to
            // ".mdb".
            var extension = DratelioDbFilePath.TryPathMethod(Path.GetExtension);

            extension = extension.IsNullOrEmpty()
                ? ".mdb"
                : extension;

            // The leading dot is removed and the rest upper-cased, so ".mdb" gives "MDB" and the
            // filter becomes "MDB | *.mdb".
            var filetype = extension?.Remove(0, 1).ToUpper();

            // The file name and directory come from the current path through TryPathMethod, so a
            // malformed path leaves them empty instead of throwing.
            var settings = new FileDialogSettings
            {
                DefaultFileName = DratelioDbFilePath.TryPathMethod(path => Path.GetFileName(path)),
                DefaultExtension = extension,
                Filter = $"{filetype} | *{extension}",
                InitialDirectory = DratelioDbFilePath.TryPathMethod(path => Path.GetDirectoryName(path)),
                FallbackDirectory = Environment.SpecialFolder.MyComputer.GetFolderPath(),
                Title = "Select the database to convert"
            };

            // The path changes only when the dialog reports a selection. Assigning it through
            // DratelioDbFilePath runs the character validation and raises the notifications.
            if (m_commonDialogService.SelectFile(settings, out string selectedFile))
            {
                DratelioDbFilePath = selectedFile;
            }
        }

        #endregion

        /// <summary>
        /// Validates the path characters when this view model gets selected.
        /// </summary>
        public void Select()
        {
            // The character checks run again on the stored path whenever the view is selected, so
            // the errors match a path loaded from settings or changed elsewhere.
            ValidatePathChars(DratelioDbFilePath);
        }

        /// <summary>
        /// True if db file exists, False otherwise.
        /// </summary>
        /// <returns>True if the db file exists, False otherwise.</returns>
        public bool ExistDbFile()
        {
            // This reads the stored setting directly and adds no validation errors.
            return File.Exists(SettingsManager.Get<ConversionSettings>().DbFilePath);
        }
    }
}
