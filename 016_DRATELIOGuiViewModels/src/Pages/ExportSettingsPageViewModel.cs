/*
 * Edits export settings on a working copy of ExportSettings: the PDF and XML export toggles, the
 * PDF page size, the export directory, and an ordered set of file-name parts joined by a
 * delimiter. Each setter writes to the copy, raises change notifications for the properties that
 * depend on it (such as SampleFileName and ButtonsVisibleMessageVisibility), and sets IsModified.
 * The directory and delimiter setters also fill m_propertyErrors and raise ErrorsChanged.
 * UpdateFrom must run before the file-name parts can be shown: it builds one item per
 * FileNamePartEnum value, then marks the configured parts visible in their stored order.
 * UpdateSettings writes the visible items, ordered by Index, back into the copy, records the
 * changes, and copies everything onto the stored ExportSettings. RestoreSettings reloads from the
 * stored settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.GuiViewModels.UserControls;

namespace DRATELIO.GuiViewModels.Pages
{
    public class ExportSettingsPageViewModel : SettingsPageViewModel
    {
        /// <summary>
        /// Maximal number of characters for the filename part delimiter.
        /// </summary>
        private const int m_maxDelimiterChars = 4;

        /// <summary>
        /// Fixed, read-only choice list for PdfPageSize with two entries: ISO A4 and North American
        /// Letter.
        /// </summary>
        public IReadOnlyCollection<PageMediaSizeName> SupportedPdfPageSizes { get; } = new ReadOnlyCollection<PageMediaSizeName>(new[] { PageMediaSizeName.ISOA4, PageMediaSizeName.NorthAmericaLetter });

        public ExportSettingsPageViewModel(ExportSettings settings, ICommonDialogService dialogService)
        {
            DialogService = dialogService;
            // All edits go to this separate instance built from the passed settings; the settings
            // held by SettingsManager only change in UpdateSettings.
            Model = new ExportSettings(settings);

            // The Data value SELECTED_EXPORT_PDF is what VisibilityItem_PropertyChanged uses to
            // recognise this item and route its visibility back to EnablePdfExport.
            ExportPdfItemViewModel = new VisibilityItemViewModel(LocalizedExportToPdf, null, CommandEnum.SELECTED_EXPORT_PDF, false, false, CommandEnum.SELECTED_EXPORT_PDF)
            {
                IsEditing = true,
                IsVisible = Model.EnablePdfExport
            };
            // Changes on the toggle item flow back into EnablePdfExport through
            // VisibilityItem_PropertyChanged.
            ExportPdfItemViewModel.PropertyChanged += VisibilityItem_PropertyChanged;

            ExportXmlItemViewModel = new VisibilityItemViewModel(LocalizedExportToXml, null, CommandEnum.SELECTED_EXPORT_XML, false, false, CommandEnum.SELECTED_EXPORT_XML)
            {
                IsEditing = true,
                IsVisible = Model.EnableXmlExport
            };
            ExportXmlItemViewModel.PropertyChanged += VisibilityItem_PropertyChanged;

            // Stays empty until UpdateFrom fills it with the file-name part items.
            ExportFileNamePartsViewModel = new VisibilityListStackViewModel();
        }

        #region SettingsPageViewModel

        public override Enum IconType { get; } = GeometryIconTypeEnum.GENERAL_DATA_SETTINGS;

        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.SETTINGTREEVIEW_EXPORT);

        public override int SortIndex { get; set; }

        #endregion

        private ExportSettings Model { get; }

        #region Export Type

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedExportTypeTitle => LanguageReader.Instance?.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_TYPE);

        /// <summary>
        /// View model for the pdf export item.
        /// </summary>
        public VisibilityItemViewModel ExportPdfItemViewModel { get; }

        /// <summary>
        /// View model for the xml export item.
        /// </summary>
        public VisibilityItemViewModel ExportXmlItemViewModel { get; }

        /// <summary>
        /// Text label for the export type Pdf.
        /// </summary>
        public string LocalizedExportToPdf => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_TO_PDF);

        /// <summary>
        /// Text label for the export type Xml.
        /// </summary>
        public string LocalizedExportToXml => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_TO_XML);

        /// <summary>
        /// Enable the export to pdf and sync the visibility of the item.
        /// </summary>
        public bool EnablePdfExport
        {
            get => Model.EnablePdfExport;
            set
            {
                // The equality guard keeps IsModified and the notifications untouched when nothing
                // changes. It also ends the round trip with VisibilityItem_PropertyChanged, which
                // assigns this property from the item this setter updates.
                if (Model.EnablePdfExport == value)
                    return;

                Model.EnablePdfExport = value;
                OnPropertyChanged(nameof(EnablePdfExport));

                // This runs before ButtonsVisibleMessageVisibility is announced, because that
                // property reads the item's IsVisible rather than the model.
                ExportPdfItemViewModel.IsVisible = value;

                OnPropertyChanged(nameof(ButtonsVisibleMessageVisibility));
                OnPropertyChanged(nameof(IsAnyExportEnabled));
                // The sample's extension depends on which exports are enabled, so it is refreshed
                // here too.
                OnPropertyChanged(nameof(SampleFileName));
                IsModified = true;
            }
        }

        #endregion

        #region Pdf Export Configuration

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedPageSizeLabel => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_PAGE_SIZE);

        /// <summary>
        /// Page size for the exported pdf reports.
        /// </summary>
        public PageMediaSizeName PdfPageSize
        {
            get => Model.PdfPageSize;
            set
            {
                // Unchanged values return early, so re-selecting the same size does not mark the
                // page modified.
                if (Model.PdfPageSize == value)
                    return;

                Model.PdfPageSize = value;
                OnPropertyChanged(nameof(PdfPageSize));
                IsModified = true;
            }
        }

        #endregion

        #region Xml Export Configuration

        /// <summary>
        /// Xml export enabled setting and determines the visibility of the xml sub settings.
        /// </summary>
        public bool EnableXmlExport
        {
            get => Model.EnableXmlExport;
            set
            {
                if (Model.EnableXmlExport == value)
                    return;

                Model.EnableXmlExport = value;
                OnPropertyChanged(nameof(EnableXmlExport));

                // Same sync as for PDF: the toggle item must reflect the new value before the
                // dependent properties are announced.
                ExportXmlItemViewModel.IsVisible = value;

                OnPropertyChanged(nameof(ButtonsVisibleMessageVisibility));
                OnPropertyChanged(nameof(ButtonsVisibleMessageVisibility));
                OnPropertyChanged(nameof(IsAnyExportEnabled));
                OnPropertyChanged(nameof(SampleFileName));
                IsModified = true;
            }
        }

        #endregion

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedButtonsVisibleMessage => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_BUTTONS_OVERVIEW_MESSAGE);

        /// <summary>
        /// Visibility of the info label depending on the pdf and xml export persmissions.
        /// </summary>
        public Visibility ButtonsVisibleMessageVisibility => ExportPdfItemViewModel.IsVisible || ExportXmlItemViewModel.IsVisible ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Determines if either pdf on xml report generation is enabled.
        /// </summary>
        public bool IsAnyExportEnabled => EnablePdfExport || EnableXmlExport;

        #region Export File Configuration

        #region Export Directory

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedExportDirectoryTitle => LanguageReader.Instance?.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_DIRECTORY);

        /// <summary>
        /// Path to the export directory.
        /// </summary>
        public string ExportDirectory
        {
            get => Model.ExportDirectory;
            set
            {
                if (Model.ExportDirectory == value)
                    return;

                Model.ExportDirectory = value;
                OnPropertyChanged(nameof(ExportDirectory));
                IsModified = true;

                // Validation runs after the assignment, so the errors describe the new value.
                ValidateExportDirectory();
            }
        }

        /// <summary>
        /// Builds the error list for ExportDirectory from two independent checks. The path-validity
        /// check either removes the entry or replaces it with one message. The rooted check then
        /// appends its message, or creates the entry if there is none. A value that passes the
        /// first check but fails IsRootedFilePath ends up with the not-rooted message alone.
        /// </summary>
        private void ValidateExportDirectory()
        {
            // Reset error.
            if (ExportDirectory.IsValidFilePathStart() || ExportDirectory.IsValidFilePath())
            {
                // Removing the whole entry also drops a not-rooted message from an earlier call,
                // so the list is rebuilt from scratch on every validation.
                m_propertyErrors.Remove(nameof(ExportDirectory));
            }
            else
            {
                m_propertyErrors[nameof(ExportDirectory)] = new List<string>
                {
                    LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_INVALIDPATH)
                };
            }

            // Validate another error as well.
            if (!ExportDirectory.IsRootedFilePath())
            {
                string directoryError = LanguageReader.Instance.GetString(StringIDEnum.SETTINGS_ERROR_DIRECTOY_NOT_ROOTED);
                // Appending keeps both messages when the path is invalid and also not rooted.
                if (m_propertyErrors.ContainsKey(nameof(ExportDirectory)))
                {
                    m_propertyErrors[nameof(ExportDirectory)].Add(directoryError);
                }
                else
                {
                    m_propertyErrors[nameof(ExportDirectory)] = new List<string> { directoryError };
                }
            }

            // Raised even when no error remains, so bound controls drop an error they showed
            // before.
            RaiseErrorsChanged(nameof(ExportDirectory));
        }

        /// <summary>
        /// Command for the 'change export directory button'.
        /// </summary>
        public ICommand ChangeDirectoryCommand => new ParameterCommand<string>(directory => true, ChangeDirectory, LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_DIRECTORY_CHANGE_BUTTON));

        #endregion

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedFileNameConfigurationTitle => LanguageReader.Instance?.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_FILE_NAME_CONFIGURATION);

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedEditConfigurationToolTip => LanguageReader.Instance?.GetString(StringIDEnum.PATIENT_SETTINGS_MOVE_ELEMENTS_TOOLTIP);

        /// <summary>
        /// List of file name parts in the current order.
        /// </summary>
        public FileNamePartEnum[] ExportFileNameParts => Model.ExportFileNameParts;

        /// <summary>
        /// List of visibility items that configures the export file name parts and how they are sorted.
        /// </summary>
        public VisibilityListStackViewModel ExportFileNamePartsViewModel { get; }

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedDelimiterLabel => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_FILE_NAME_PART_DELIMITER);

        /// <summary>
        /// Delimiter used to combine the file name parts into a filename for exported reports.
        /// </summary>
        public string ExportFileNamePartDelimiter
        {
            get => Model.ExportFileNamePartDelimiter;
            set
            {
                if (Model.ExportFileNamePartDelimiter == value)
                    return;

                Model.ExportFileNamePartDelimiter = value;
                OnPropertyChanged(nameof(ExportFileNamePartDelimiter));
                OnPropertyChanged(nameof(SampleFileName));
                IsModified = true;

                // As with the directory, validation follows the assignment and notification.
                ValidateExportFileNamePartDelimiter();
            }
        }

        /// <summary>
        /// Clears the delimiter's errors first, then adds the invalid-file-name message and the
        /// too-long message independently. For example, a five-character delimiter that is
        /// otherwise valid gets only the length message, formatted with the limit 4.
        /// </summary>
        private void ValidateExportFileNamePartDelimiter()
        {
            m_propertyErrors.Remove(nameof(ExportFileNamePartDelimiter));

            if (!ExportFileNamePartDelimiter.IsValidFileName())
            {
                m_propertyErrors[nameof(ExportFileNamePartDelimiter)] = new List<string>
                {
                    LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_INVALIDPATH)
                };
            }

            // The limit counts characters, so a delimiter of exactly four characters passes.
            if (ExportFileNamePartDelimiter.Length > m_maxDelimiterChars)
            {
                string delimiterMaxCharacterError = string.Format(LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_DELIMITER_MAX_CHARACTERS), m_maxDelimiterChars);
                if (m_propertyErrors.ContainsKey(nameof(ExportFileNamePartDelimiter)))
                {
                    m_propertyErrors[nameof(ExportFileNamePartDelimiter)].Add(delimiterMaxCharacterError);
                }
                else
                {
                    m_propertyErrors[nameof(ExportFileNamePartDelimiter)] = new List<string> { delimiterMaxCharacterError };
                }
            }

            RaiseErrorsChanged(nameof(ExportFileNamePartDelimiter));
        }

        /// <inheritdoc cref="LanguageReader.GetString" />
        public string LocalizedSampleFileNameLabel => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_EXPORT_SETTINGS_SAMPLE_EXPORT_FILE_NAME) + ":";

        /// <summary>
        /// Gets the sample file name for an exported file wiht the currently selected settings.
        /// </summary>
        public string SampleFileName
        {
            // XML gives the extension only when XML is enabled and PDF is not. Every other
            // combination, including both disabled, uses the PDF extension.
            get
            {
                // Get the file extension based on current settings, with priority for PDF.
                string extension = EnableXmlExport && !EnablePdfExport ? FileExtensions.Xml : FileExtensions.Pdf;

                // Get all visible items with their tooltip combined with the currently selected file separator. This is basically sorted by the index of the VisibilityItem view items.
                string fileName = string.Join(ExportFileNamePartDelimiter, ExportFileNamePartsViewModel.VisibleItems.OfType<VisibilityItemViewModel>().Select(v => v.ToolTip));

                // The ToolTip of each visible part is joined with the delimiter. For example, two
                // parts with tooltips "A" and "B" and the delimiter "_" give "A_B" plus the
                // extension. With no visible parts the name falls back to "Export" plus the
                // extension.
                return fileName.Length > 0 ? fileName + extension : "Export" + extension;
            }
        }

        #endregion
        /// <summary>
        /// Opens the directory picker in ChangeDirectory.
        /// </summary>
        private ICommonDialogService DialogService { get; }

        #region UpdateMethods
        /// <summary>
        /// The order matters. The items must exist before UpdateVisibilityItemViewModels can assign
        /// their Index and visibility. IsModified is cleared last because those Index assignments
        /// reach VisibilityItem_PropertyChanged, which sets it to true.
        /// </summary>
        public override void UpdateFrom(PatientViewModel patientViewModel)
        {
            AddExportFileNameParts(patientViewModel);
            UpdateVisibilityItemViewModels();

            IsModified = false;
        }

        /// <summary>
        /// Adds all file name part enums as visibility items into the visibility list stack view model.
        /// </summary>
        /// <param name="patientViewModel">Patient view model for the localized value, which is generated dynamically for some enums.</param>
        private void AddExportFileNameParts(PatientViewModel patientViewModel)
        {
            ExportFileNamePartsViewModel.Items.Clear();

            // Distinct drops repeated values, which Enum.GetValues returns when several enum names
            // share one value, so each part gets a single item.
            foreach (FileNamePartEnum value in Enum.GetValues(typeof(FileNamePartEnum)).Cast<FileNamePartEnum>().Distinct())
            {
                // An Index of int.MaxValue sorts the item after any configured part until
                // UpdateVisibilityItemViewModels gives it a position.
                VisibilityItemViewModel item = new VisibilityItemViewModel(patientViewModel.GetLocalizedLabel(value), patientViewModel.GetLocalizedValue(value), value, false, true, null)
                {
                    Index = int.MaxValue
                };

                ExportFileNamePartsViewModel.Items.Add(item);
                item.PropertyChanged += VisibilityItem_PropertyChanged;
            }

            // Runs once every item is in Items; VisibleItems is subscribed to only after this.
            ExportFileNamePartsViewModel.CreateCollections();

            //  React to changes made in the collection, to update the sample file name, because this will not trigger a changed property on this view.
            ExportFileNamePartsViewModel.VisibleItems.CollectionChanged += (s, e) =>
            {
                OnPropertyChanged(nameof(SampleFileName));
            };
        }

        /// <summary>
        /// Acts only when an item's Index changes. Any such change marks the page modified. For the
        /// two export toggle items, identified by their CommandEnum Data, the item's current
        /// visibility is also written to the matching Enable property. File-name part items carry a
        /// FileNamePartEnum as Data, match neither case, and only set IsModified.
        /// </summary>
        private void VisibilityItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (nameof(VisibilityItemViewModel.Index) == e.PropertyName)
            {
                IsModified = true;

                if (sender is VisibilityItemViewModel item)
                {
                    switch (item.Data)
                    {
                        case CommandEnum.SELECTED_EXPORT_PDF:
                            // The setter's equality guard stops this from echoing back to the item
                            // when the values already agree.
                            EnablePdfExport = item.IsVisible;
                            break;
                        case CommandEnum.SELECTED_EXPORT_XML:
                            EnableXmlExport = item.IsVisible;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets index and visibility of the file name part items according to the configured file name parts.
        /// </summary>
        private void UpdateVisibilityItemViewModels()
        {
            // The counter advances only for parts that have an item, so the positions stay
            // contiguous. For example, configured parts [X, Z] get Index 0 and 1. Items not in the
            // configuration keep whatever Index and visibility they had.
            int index = 0;
            foreach (FileNamePartEnum fileNamePart in ExportFileNameParts)
            {
                // A configured part with no matching item is skipped, and no position is used up
                // for it.
                VisibilityItemViewModel item = ExportFileNamePartsViewModel.Items.FirstOrDefault(i => i.GetFileNamePart() == fileNamePart);

                if (item != null)
                {
                    item.Index = index++;
                    item.IsVisible = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies the stored settings onto this view model, then rebuilds the part items from the
        /// model's part array. IsModified is cleared at the end because the preceding assignments
        /// can set it.
        /// </summary>
        protected override void RestoreSettings()
        {
            SettingsManager.Get<ExportSettings>().CopyPropertiesTo(this);
            SyncExportFileNameParts(true);
            IsModified = false;
        }

        /// <summary>
        /// When errors exist, the first error message is shown and the faulty directory or
        /// delimiter is reset to its stored value before saving continues.
        /// </summary>
        protected override bool UpdateSettings()
        {
            if (HasErrors || !VerifyExportFilePath())
            {
                // FirstOrDefault on an empty dictionary yields a default pair whose Value is null,
                // so the null-conditional passes a null message in that case.
                DialogHandler.PromptUser(m_propertyErrors.FirstOrDefault().Value?.FirstOrDefault(), LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_SAVE), buttons: PromptButtons.OK, image: PromptImage.Error);
                RevertFaultyProperties();
            }

            // Must run before GetChanges, so the change list and the copy include the current part
            // order.
            SyncExportFileNameParts(false);

            LastChanges.Clear();
            // The comparison uses the stored settings before they are overwritten below; after the
            // copy there would be no difference left to report.
            LastChanges.AddRange(Model.GetChanges(SettingsManager.Get<ExportSettings>()));

            // Copies this view model's properties onto the stored instance, which is what persists
            // the edit.
            this.CopyPropertiesTo(SettingsManager.Get<ExportSettings>());

            return true;
        }


        /// <summary>
        /// Runs the base directory check and the full-path check for the directory combined with
        /// SampleFileName. It reports failure if HasErrors is set afterwards.
        /// </summary>
        private bool VerifyExportFilePath()
        {
            VerifyDirectory(ExportDirectory, nameof(ExportDirectory));
            VerifyFilePath(ExportDirectory, SampleFileName, string.Empty, nameof(ExportDirectory), nameof(ExportFileNamePartDelimiter));

            return !HasErrors;
        }

        /// <summary>
        /// Only properties that currently have an entry in m_propertyErrors are reset to their
        /// stored value. Validation runs again explicitly because the setter returns early when the
        /// stored value equals the current one, which would leave the old errors in place.
        /// </summary>
        private void RevertFaultyProperties()
        {
            if (m_propertyErrors.ContainsKey(nameof(ExportDirectory)))
            {
                ExportDirectory = SettingsManager.Get<ExportSettings>().ExportDirectory;
                ValidateExportDirectory();
            }

            if (m_propertyErrors.ContainsKey(nameof(ExportFileNamePartDelimiter)))
            {
                ExportFileNamePartDelimiter = SettingsManager.Get<ExportSettings>().ExportFileNamePartDelimiter;
                ValidateExportFileNamePartDelimiter();
            }
        }

        /// <summary>
        /// Syncs the file name parts in the model with the file name part view models or vice versa.
        /// </summary>
        private void SyncExportFileNameParts(bool fromModelToViewModel)
        {
            // From model to view: every item is first hidden at int.MaxValue, so parts dropped
            // from the configuration don't stay visible, then the configured order is reapplied.
            // From view to model: visible items ordered by Index become the array. For example,
            // visible items with Index 2 and 0 give [part at 0, part at 2].
            if (fromModelToViewModel)
            {
                foreach (VisibilityItemViewModel item in ExportFileNamePartsViewModel.Items)
                {
                    item.Index = int.MaxValue;
                    item.IsVisible = false;
                }

                UpdateVisibilityItemViewModels();
            }
            else
            {
                Model.ExportFileNameParts = ExportFileNamePartsViewModel.Items.Where(item => item.IsVisible).OrderBy(item => item.Index).Select(item => item.GetFileNamePart()).ToArray();
            }
        }

        private void ChangeDirectory(string directory)
        {
            // If the current directory can't be used, the picker falls back to the Dratelio folder
            // under the common application data directory.
            DirectoryDialogSettings dialogSettings = new DirectoryDialogSettings()
            {
                Title = LocalizedExportDirectoryTitle,
                InitialDirectory = ExportDirectory,
                FallbackDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio)
            };

            // The setter validates the chosen path, and the extra check below raises ErrorsChanged
            // again if VerifyDirectory rejects it.
            if (DialogService.SelectDirectory(dialogSettings, out string resultDirectory))
            {
                ExportDirectory = resultDirectory;

                if (!VerifyDirectory(ExportDirectory, nameof(ExportDirectory)))
                {
                    RaiseErrorsChanged(nameof(ExportDirectory));
                }
            }
        }
    }
}
