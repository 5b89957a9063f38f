using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Provides core import/export settings.
    /// </summary>
    public class IntegrationSettingsPageViewModel : SettingsPageViewModel
    {
        /// <summary>
        /// Last assigned <see cref="IntegrationTypeEnum"/>.
        /// </summary>
        private readonly IntegrationTypeEnum m_lastIntegrationtype;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationSettingsPageViewModel"/> class.
        /// </summary>
        /// <param name="settings">The 3-in-1 settings.</param>
        /// <param name="dialogService">The dialog service.</param>
        public IntegrationSettingsPageViewModel(IntegrationSettings settings, ICommonDialogService dialogService)
        {
            DialogService = dialogService;
            Model = new IntegrationSettings(settings);
            m_lastIntegrationtype = Model.IntegrationType;
        }

        /// <summary>
        /// Gets the page icon type.
        /// </summary>
        public override Enum IconType => GeometryIconTypeEnum.Integration;

        /// <summary>
        /// Gets the page title.
        /// </summary>
        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.IntegrationSettingsPageTitle);

        /// <summary>
        /// A variable representing the current sort order of the page.
        /// </summary>
        public override int SortIndex { get; set; }

        /// <summary>
        /// Gets whether there are outstanding errors for this page.
        /// </summary>
        public override bool HasErrors
        {
            get
            {
                if (IntegrationType == IntegrationTypeEnum.NoIntegration)
                {
                    return false;
                }

                if (m_propertyErrors.ContainsKey("ImportDirectory"))
                {
                    return true;
                }

                if (m_propertyErrors.ContainsKey("ImportFileName"))
                {
                    return true;
                }

                if (m_propertyErrors.ContainsKey("ExportDirectory"))
                {
                    return true;
                }

                if (m_propertyErrors.ContainsKey("ExportFileName"))
                {
                    return true;
                }

                if (m_propertyErrors.ContainsKey("ReportFileName") && CreatePdfReport)
                {
                    return true;
                }

                if (m_propertyErrors.ContainsKey("DataFileName") && SupportsXmlDataCreation && CreateXmlData)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the supported <see cref="PageMediaSizeName"/>.
        /// </summary>
        public IReadOnlyCollection<PageMediaSizeName> SupportedPdfPageSizes { get; } = new ReadOnlyCollection<PageMediaSizeName>(new[]
            {
                PageMediaSizeName.ISOA4,
                PageMediaSizeName.NorthAmericaLetter
            });

        /// <summary>
        /// Gets the 3-in-1 wrapper for this page.
        /// </summary>
        private IntegrationSettings Model { get; }

        /// <summary>
        /// Gets the localized integration type title.
        /// </summary>
        public string LocalizedIntegrationTypeTitle => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsIntegrationTypeLabel);

        /// <summary>
        /// Gets or sets the integration type.
        /// </summary>
        public IntegrationTypeEnum IntegrationType
        {
            get => Model.IntegrationType;
            set
            {
                IntegrationTypeEnum lastIntegrationType = Model.IntegrationType;
                if (Model.IntegrationType == value)
                {
                    return;
                }

                Model.IntegrationType = value;
                OnPropertyChanged(nameof(IntegrationType));

                OnPropertyChanged(nameof(IntegrationTypeChangedMessageVisibility));
                OnPropertyChanged(nameof(IntegrationFileExtension));
                OnPropertyChanged(nameof(SupportsPatientInformationValidation));
                OnPropertyChanged(nameof(SupportsXmlDataCreation));

                IsModified = true;

                if (lastIntegrationType != IntegrationTypeEnum.NoIntegration)
                {
                    return;
                }

                ValidateImportDirectory();
                ValidateImportFileName();

                ValidateExportDirectory();
                ValidateExportFileName();

                if (CreatePdfReport)
                {
                    ValidateReportFileName();
                }

                if (CreateXmlData)
                {
                    ValidateDataFileName();
                }
            }
        }

        /// <summary>
        /// Gets the localized None.
        /// </summary>
        public string LocalizedNone => LanguageReader.Instance.GetString(StringIDEnum.None);

        /// <summary>
        /// Gets the localized GDT.
        /// </summary>
        public string LocalizedGdt => "GDT";

        /// <summary>
        /// Gets the localized XML.
        /// </summary>
        public string LocalizedXml => "XML";

        /// <summary>
        /// Gets the localized configuration message.
        /// </summary>
        public string LocalizedIntegrationTypeChangedMessage => LanguageReader.Instance?.GetString(StringIDEnum.IntegrationSettingsIntegrationTypeChangedMessage);

        /// <summary>
        /// Gets whether the config changed message should be visible.
        /// </summary>
        public Visibility IntegrationTypeChangedMessageVisibility => m_lastIntegrationtype == Model.IntegrationType ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Gets the localized import file path title.
        /// </summary>
        public string LocalizedImportFilePathTitle => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportFilePathsTitle);

        /// <summary>
        /// Gets or sets the import directory.
        /// </summary>
        public string ImportDirectory
        {
            get => Model.ImportDirectory;
            set
            {
                if (Model.ImportDirectory == value)
                {
                    return;
                }

                Model.ImportDirectory = value;
                OnPropertyChanged(nameof(ImportDirectory));

                IsModified = true;
                ValidateImportDirectory();
            }
        }

        /// <summary>
        /// Validates <see cref="ImportDirectory"/>.
        /// </summary>
        private void ValidateImportDirectory()
        {
            if (ImportDirectory.IsValidFilePathStart()
                || ImportDirectory.IsValidFilePath())
            {
                m_propertyErrors.Remove("ImportDirectory");
            }
            else
            {
                m_propertyErrors["ImportDirectory"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            if (!ImportDirectory.IsRootedFilePath())
            {
                string systemWideMessage = LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectorySystemWideMessage);
                if (m_propertyErrors.ContainsKey("ImportDirectory"))
                {
                    m_propertyErrors["ImportDirectory"].Add(systemWideMessage);
                }
                else
                {
                    m_propertyErrors["ImportDirectory"] = new List<string> { systemWideMessage };
                }
            }

            RaiseErrorsChanged(nameof(ImportDirectory));
        }

        /// <summary>
        /// Gets the command for changing the <see cref="ImportDirectory"/>.
        /// </summary>
        public ICommand ChangeImportDirectoryCommand => new SimpleCommand(ChangeImportDirectory, LanguageReader.Instance.GetString(StringIDEnum.ProjectTreeViewFolderChangeButtonToolTip));

        /// <summary>
        /// Gets the localized import directory title.
        /// </summary>
        public string LocalizedImportDirectoryTitle => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryLabel);

        /// <summary>
        /// Gets the localized import file-name label.
        /// </summary>
        public string LocalizedImportFileNameLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportFilenameLabel);

        /// <summary>
        /// Gets or sets the file name to use for imported GDT files.
        /// Note that when there are multiple files, a wildcard such as '*.gdt' should be used.
        /// </summary>
        public string ImportFileName
        {
            get => Model.ImportFileName;
            set
            {
                if (Model.ImportFileName == value)
                {
                    return;
                }

                Model.ImportFileName = value;
                OnPropertyChanged(nameof(ImportFileName));

                IsModified = true;
                ValidateImportFileName();
            }
        }

        /// <summary>
        /// Validates <see cref="ImportFileName"/>.
        /// </summary>
        private void ValidateImportFileName()
        {
            m_propertyErrors.Remove("ImportFileName");
            if (ImportFileName != "*" && !string.IsNullOrEmpty(ImportFileName) && !ImportFileName.IsValidFileName())
            {
                m_propertyErrors["ImportFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            RaiseErrorsChanged(nameof(ImportFileName));
        }

        /// <summary>
        /// Gets the indicatory file extension when <see cref="IntegrationType"/> is <see cref="IntegrationTypeEnum.CeusGdt"/> or <see cref="IntegrationTypeEnum.Xml"/>.
        /// </summary>
        public string IntegrationFileExtension
        {
            get
            {
                switch (IntegrationType)
                {
                    case IntegrationTypeEnum.NoIntegration:
                        return string.Empty;
                    case IntegrationTypeEnum.CeusGdt:
                        return FileExtensions.Gdt;
                    case IntegrationTypeEnum.Xml:
                        return FileExtensions.Xml;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(IntegrationType));
                }
            }
        }

        /// <summary>
        /// Gets whether the integration type requires control over patient information validation.
        /// </summary>
        public bool SupportsPatientInformationValidation => IntegrationTypeEnum.CeusGdt == IntegrationType;

        /// <summary>
        /// Gets whether to validate test information.
        /// </summary>
        public bool ValidatePatientInformation
        {
            get => Model.ValidatePatientInformation;
            set
            {
                if (Model.ValidatePatientInformation == value)
                {
                    return;
                }

                Model.ValidatePatientInformation = value;
                OnPropertyChanged(nameof(ValidatePatientInformation));

                IsModified = true;
            }
        }

        /// <summary>
        /// Gets the localized validate patient information label.
        /// </summary>
        public string LocalizedValidatePatientInformationLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsValidatePatientInformationLabel);

        /// <summary>
        /// Gets the localized export file paths title.
        /// </summary>
        public string LocalizedExportFilePathsTitle => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsExportFilePathsTitle);

        /// <summary>
        /// Gets or sets the export directory.
        /// </summary>
        public string ExportDirectory
        {
            get => Model.ExportDirectory;
            set
            {
                if (Model.ExportDirectory == value)
                {
                    return;
                }

                Model.ExportDirectory = value;
                OnPropertyChanged(nameof(ExportDirectory));

                IsModified = true;
                ValidateExportDirectory();
            }
        }

        /// <summary>
        /// Validates <see cref="ExportDirectory"/>.
        /// </summary>
        private void ValidateExportDirectory()
        {
            if (ExportDirectory.IsValidFilePathStart()
                || ExportDirectory.IsValidFilePath())
            {
                m_propertyErrors.Remove("ExportDirectory");
            }
            else
            {
                m_propertyErrors["ExportDirectory"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            if (!ExportDirectory.IsRootedFilePath())
            {
                string systemWideMessage = LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectorySystemWideMessage);
                if (m_propertyErrors.ContainsKey("ExportDirectory"))
                {
                    m_propertyErrors["ExportDirectory"].Add(systemWideMessage);
                }
                else
                {
                    m_propertyErrors["ExportDirectory"] = new List<string> { systemWideMessage };
                }
            }

            RaiseErrorsChanged(nameof(ExportDirectory));
        }

        /// <summary>
        /// Gets the command for changing the <see cref="ExportDirectory"/>.
        /// </summary>
        public ICommand ChangeExportDirectoryCommand => new SimpleCommand(ChangeExportDirectory, LanguageReader.Instance.GetString(StringIDEnum.ProjectTreeViewFolderChangeButtonToolTip));

        /// <summary>
        /// Gets the localized export directory title.
        /// </summary>
        public string LocalizedExportDirectoryTitle => LanguageReader.Instance.GetString(StringIDEnum.ExportDirectoryTitle);

        /// <summary>
        /// Gets the localized export file-name label.
        /// </summary>
        public string LocalizedExportFileNameLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsExportFileNameLabel);

        /// <summary>
        /// Gets or sets the file name to use for exported XML/GDT files.
        /// </summary>
        public string ExportFileName
        {
            get => Model.ExportFileName;
            set
            {
                if (Model.ExportFileName == value)
                {
                    return;
                }

                Model.ExportFileName = value;
                OnPropertyChanged(nameof(ExportFileName));

                IsModified = true;
                ValidateExportFileName();
            }
        }

        /// <summary>
        /// Validates <see cref="ExportFileName"/>.
        /// </summary>
        private void ValidateExportFileName()
        {
            m_propertyErrors.Remove("ExportFileName");
            if (string.IsNullOrEmpty(ExportFileName))
            {
                m_propertyErrors["ExportFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsFileNameMessage) };
            }
            else if (!ExportFileName.IsValidFileName())
            {
                m_propertyErrors["ExportFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            RaiseErrorsChanged(nameof(ExportFileName));
        }

        /// <summary>
        /// Gets or sets whether to create PDF reports for exported XML/GDT files.
        /// </summary>
        public bool CreatePdfReport
        {
            get => Model.CreatePdfReport;
            set
            {
                if (Model.CreatePdfReport == value)
                {
                    return;
                }

                Model.CreatePdfReport = value;
                OnPropertyChanged(nameof(CreatePdfReport));

                IsModified = true;

                if (CreatePdfReport)
                {
                    ValidateReportFileName();
                }
            }
        }

        /// <summary>
        /// Gets the localized create pdf report label.
        /// </summary>
        public string LocalizedCreatePdfReportLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsCreatePdfReportLabel);

        /// <summary>
        /// Gets the localized report file-name label.
        /// </summary>
        public string LocalizedReportFileNameLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsReportFileNameLabel);

        /// <summary>
        /// Gets or sets the file name to use for reports.
        /// </summary>
        public string ReportFileName
        {
            get => Model.ReportFileName;
            set
            {
                if (Model.ReportFileName == value)
                {
                    return;
                }

                Model.ReportFileName = value;
                OnPropertyChanged(nameof(ReportFileName));

                IsModified = true;
                ValidateReportFileName();
            }
        }

        /// <summary>
        /// Validates <see cref="ReportFileName"/>.
        /// </summary>
        private void ValidateReportFileName()
        {
            m_propertyErrors.Remove("ReportFileName");
            if (string.IsNullOrEmpty(ReportFileName))
            {
                m_propertyErrors["ReportFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsFileNameMessage) };
            }
            else if (!ReportFileName.IsValidFileName())
            {
                m_propertyErrors["ReportFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            RaiseErrorsChanged(nameof(ReportFileName));
        }

        /// <summary>
        /// Gets the localized page size label.
        /// </summary>
        public string LocalizedPageSizeLabel => LanguageReader.Instance.GetString(StringIDEnum.DocumentationGeneratorViewPageSize);

        /// <summary>
        /// Gets or sets the report page size.
        /// </summary>
        public PageMediaSizeName PdfPageSize
        {
            get => Model.PdfPageSize;
            set
            {
                if (Model.PdfPageSize == value)
                {
                    return;
                }

                Model.PdfPageSize = value;
                OnPropertyChanged(nameof(PdfPageSize));

                IsModified = true;
            }
        }

        /// <summary>
        /// Gets whether the integration type supports XML data output.
        /// </summary>
        public bool SupportsXmlDataCreation => IntegrationTypeEnum.CeusGdt == IntegrationType;

        /// <summary>
        /// Gets or sets whether to create a result XML file.
        /// </summary>
        public bool CreateXmlData
        {
            get => Model.CreateXmlData;
            set
            {
                if (Model.CreateXmlData == value)
                {
                    return;
                }

                Model.CreateXmlData = value;
                OnPropertyChanged(nameof(CreateXmlData));

                IsModified = true;

                if (CreateXmlData)
                {
                    ValidateDataFileName();
                }
            }
        }

        /// <summary>
        /// Gets the localized create xml data label.
        /// </summary>
        public string LocalizedCreateXmlDataLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsCreateXmlDataLabel);

        /// <summary>
        /// Gets the localized data file-name label.
        /// </summary>
        public string LocalizedDataFileNameLabel => LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsDataFileNameLabel);

        /// <summary>
        /// Gets or sets the file name to use for result XMLs.
        /// </summary>
        public string DataFileName
        {
            get => Model.DataFileName;
            set
            {
                if (Model.DataFileName == value)
                {
                    return;
                }

                Model.DataFileName = value;
                OnPropertyChanged(nameof(DataFileName));

                IsModified = true;
                ValidateDataFileName();
            }
        }

        /// <summary>
        /// Validates <see cref="DataFileName"/>.
        /// </summary>
        private void ValidateDataFileName()
        {
            m_propertyErrors.Remove("DataFileName");
            if (string.IsNullOrEmpty(DataFileName))
            {
                m_propertyErrors["DataFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsFileNameMessage) };
            }
            else if (!DataFileName.IsValidFileName())
            {
                m_propertyErrors["DataFileName"] = new List<string> { LanguageReader.Instance.GetString(StringIDEnum.IntegrationSettingsImportDirectoryMessage) };
            }

            RaiseErrorsChanged(nameof(DataFileName));
        }

        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        private ICommonDialogService DialogService { get; }

        /// <summary>
        /// Restores the settings.
        /// </summary>
        protected override void RestoreSettings()
        {
            SettingsManager.Get<IntegrationSettings>().CopyPropertiesTo(this);
            IsModified = false;
        }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        /// <returns>True if the settings were successfully persisted; false otherwise.</returns>
        protected override bool UpdateSettings()
        {
            if (HasErrors || !VerifyFilePaths())
            {
                string message = m_propertyErrors.FirstOrDefault().Value?.FirstOrDefault();
                DialogHandler.PromptUser(message, LanguageReader.Instance.GetString(StringIDEnum.AdministrativeOptionsInvalidSetting), PromptButtons.OK, PromptImage.Information);
                RevertFaultyProperties();
            }

            LastChanges.Clear();
            LastChanges.AddRange(Model.GetChanges(SettingsManager.Get<IntegrationSettings>()));

            this.CopyPropertiesTo(SettingsManager.Get<IntegrationSettings>());

            return true;
        }

        /// <summary>
        /// Verifies the file paths.
        /// </summary>
        /// <returns>True if all file paths were verified; false otherwise.</returns>
        private bool VerifyFilePaths()
        {
            if (IntegrationType == IntegrationTypeEnum.NoIntegration)
            {
                return !HasErrors;
            }

            VerifyDirectory(ImportDirectory, "ImportDirectory");
            VerifyDirectory(ExportDirectory, "ExportDirectory");

            VerifyFilePath(ImportDirectory, ImportFileName.TrimEnd('*'), IntegrationFileExtension, "ImportDirectory", "ImportFileName");
            VerifyFilePath(ExportDirectory, ExportFileName, IntegrationFileExtension, "ExportDirectory", "ExportFileName");

            if (CreatePdfReport)
            {
                VerifyFilePath(ExportDirectory, ReportFileName, FileExtensions.Pdf, "ExportDirectory", "ReportFileName");
            }

            if (SupportsXmlDataCreation && CreateXmlData)
            {
                VerifyFilePath(ExportDirectory, DataFileName, FileExtensions.Xml, "ExportDirectory", "DataFileName");
            }

            return !HasErrors;
        }

        /// <summary>
        /// Reverts faulty properties to previous states.
        /// </summary>
        private void RevertFaultyProperties()
        {
            if (m_propertyErrors.ContainsKey("ImportDirectory"))
            {
                ImportDirectory = SettingsManager.Get<IntegrationSettings>().ImportDirectory;
                ValidateImportDirectory();
            }

            if (m_propertyErrors.ContainsKey("ImportFileName"))
            {
                ImportFileName = SettingsManager.Get<IntegrationSettings>().ImportFileName;
                ValidateImportFileName();
            }

            if (m_propertyErrors.ContainsKey("ExportDirectory"))
            {
                ExportDirectory = SettingsManager.Get<IntegrationSettings>().ExportDirectory;
                ValidateExportDirectory();
            }

            if (m_propertyErrors.ContainsKey("ExportFileName"))
            {
                ExportFileName = SettingsManager.Get<IntegrationSettings>().ExportFileName;
                ValidateExportFileName();
            }

            if (m_propertyErrors.ContainsKey("ReportFileName"))
            {
                ReportFileName = SettingsManager.Get<IntegrationSettings>().ReportFileName;
            }

            if (m_propertyErrors.ContainsKey("DataFileName"))
            {
                DataFileName = SettingsManager.Get<IntegrationSettings>().DataFileName;
            }
        }

        /// <summary>
        /// Allows changing the import directory.
        /// </summary>
        private void ChangeImportDirectory()
        {
            DirectoryDialogSettings settings = new DirectoryDialogSettings
                {
                    Title = LocalizedImportDirectoryTitle,
                    InitialDirectory = ImportDirectory,
                    FallbackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio, ApplicationInfo.FriendlyName)
                };

            if (!DialogService.SelectDirectory(settings, out string path))
            {
                return;
            }

            ImportDirectory = path;

            // if the directory is not valid -> error
            if (!VerifyDirectory(ImportDirectory, "ImportDirectory"))
            {
                RaiseErrorsChanged("ImportDirectory");
            }
        }

        /// <summary>
        /// Allows changing the export directory.
        /// </summary>
        private void ChangeExportDirectory()
        {
            DirectoryDialogSettings settings = new DirectoryDialogSettings
                {
                    Title = LocalizedExportDirectoryTitle,
                    InitialDirectory = ExportDirectory,
                    FallbackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio, ApplicationInfo.FriendlyName)
                };

            if (!DialogService.SelectDirectory(settings, out string path))
            {
                return;
            }

            ExportDirectory = path;

            // if the directory is not valid -> error
            if (!VerifyDirectory(ExportDirectory, "ExportDirectory"))
            {
                RaiseErrorsChanged("ExportDirectory");
            }
        }
    }
}
