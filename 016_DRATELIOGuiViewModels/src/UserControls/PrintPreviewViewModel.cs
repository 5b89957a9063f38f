/*
 * Base view model for a print preview dialog. Derived classes supply a template provider, a title,
 * and the content, header and footer that AddDocument wraps into Content entries; UpdateContent
 * then hands the collected list to the printing service's document. The constructor refreshes the
 * printer list and falls back to the PDF printer when the selected printer cannot give a page
 * size. Selecting a printer runs Update, which moves the property-changed subscription to the new
 * printer, forces portrait orientation, sets margins by page size and rebuilds the duplex and
 * colour option dictionaries for binding. Print records tracking data, closes the view and then
 * prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.Common.WpfPrinting;

namespace DRATELIO.GuiViewModels.UserControls
{
    public abstract class PrintPreviewViewModel : BaseViewModel
    {
        #region Private Fields
        /// <summary>
        /// Thickness takes left, top, right, bottom, so A4 pages get 20 at the sides and 25 at top
        /// and bottom; UpdateMargin also uses these when the page size is anything but Letter or is
        /// unknown.
        /// </summary>
        private readonly Thickness m_a4Margin = new Thickness(20.0, 25.0, 20.0, 25.0);
        /// <summary>
        /// Letter pages get 30 at the sides and no top or bottom margin; UpdateMargin picks these
        /// only for NorthAmericaLetter.
        /// </summary>
        private readonly Thickness m_letterMargin = new Thickness(30.0, 0.0, 30.0, 0.0);
        /// <summary>
        /// Gets one Content per AddDocument call; this class only appends to it, and UpdateContent
        /// passes the whole list to the document.
        /// </summary>
        private readonly List<Content> m_contentList = new List<Content>();

        /// <summary>
        /// Remembers which printer holds the PropertyChanged subscription so Update can detach it
        /// before switching; TrackedProperties also reads name, page size and colour from it, so
        /// Update must have run before those are enumerated.
        /// </summary>
        private IPrinter m_currentPrinter = null;
        #endregion

        #region Public Properties
        /// <summary>
        /// Created once per instance; every printer, capability and document property of this view
        /// model reads through this service.
        /// </summary>
        public IPrintingService PrintingService { get; } = PrintingServiceFactory.Create();
        /// <summary>
        /// Maps each offered option to its localized label for a selection list;
        /// UpdateDuplexingCapabilityList replaces the whole dictionary rather than changing it in
        /// place.
        /// </summary>
        public Dictionary<Duplexing, string> DuplexingCapability { get; set; } = new Dictionary<Duplexing, string>();
        /// <summary>
        /// Same shape as the duplex map; UpdateOutputColorCapabilityList swaps in a new instance
        /// each time.
        /// </summary>
        public Dictionary<OutputColor, string> OutputColorCapability { get; set; } = new Dictionary<OutputColor, string>();
        #endregion

        #region Constructors / Destructor
        protected PrintPreviewViewModel()
        {
            PrintCommand = new SimpleCommand(Print);
            CloseCommand = new SimpleCommand(Close);

            // Refresh failures are logged and never rethrown: the three print-related exception
            // types log as warnings, anything else as an error, and construction goes on in every
            // case.
            try
            {
                PrintingService.RefreshPrinters();
            }
            catch (PrintServerException exc)
            {
                MessageLogger.Log(LogLevel.WARNING, this, "Failed to refresh printers.", exc);
            }
            catch (InvalidOperationException exc)
            {
                MessageLogger.Log(LogLevel.WARNING, this, "Failed to refresh printers.", exc);
            }
            catch (PrintQueueException exc)
            {
                MessageLogger.Log(LogLevel.WARNING, this, "Failed to refresh printers.", exc);
            }
            catch (Exception exc)
            {
                MessageLogger.Log(LogLevel.ERROR, this, "Failed to refresh printers.", exc);
            }

            // If the selected printer yields a page size (with A4 passed in), the PDF printer is
            // set to that same size; otherwise the selection is cleared so the next block falls
            // back to the PDF printer.
            if (PrintingService.SelectedPrinter.TryGetPageSize(out PageMediaSizeName mediaSizeName, PageMediaSizeName.ISOA4))
            {
                PrintingService.PdfPrinter.TrySetPageSize(mediaSizeName);
            }
            else
            {
                PrintingService.SelectedPrinter = null; // Workaround to trigger selection of Pdf printer as default, if not supported by all printers.
            }

            // Assigning on the service and not through the SelectedPrinter property means Update
            // does not run here and no change notification is raised.
            if (null == PrintingService.SelectedPrinter)
            {
                PrintingService.SelectedPrinter = PrintingService.PdfPrinter;
            }
        }
        #endregion

        #region Commands / Actions
        /// <summary>
        /// Set by the hosting view; Close invokes it only when it is set, so without it closing
        /// does nothing.
        /// </summary>
        public Action CloseAction { get; set; }
        public SimpleCommand CloseCommand { get; }
        public SimpleCommand PrintCommand { get; }
        #endregion

        #region Abstract / Virtual Properties and Methods
        /// <summary>
        /// Its type indexer picks a block template for each view model in CreateContent, and its
        /// HeaderTemplate and FooterTemplate are read in AddDocument.
        /// </summary>
        protected abstract IPrintTemplateProvider PrintTemplateProvider { get; }

        public abstract string Title { get; }

        protected abstract FlowDocument CreateContent();

        protected abstract IDocumentMetaData CreateHeader();

        protected abstract IDocumentMetaData CreateFooter();
        #endregion

        #region Public Methods
        /// <summary>
        /// On success Update refreshes all derived state; if the service or Update throws, the
        /// error is logged and the capability flags and Copies are raised again so bindings show
        /// whatever state remains. SelectedPrinter is notified in both cases.
        /// </summary>
        public IPrinter SelectedPrinter
        {
            get => PrintingService.SelectedPrinter;
            set
            {
                try
                {
                    PrintingService.SelectedPrinter = value;
                    Update();
                }
                catch (Exception e)
                {
                    MessageLogger.Log(LogLevel.ERROR, this, "Failed to select printer " + value.Name + ".", e);

                    OnPropertyChanged(nameof(CanChangePageMediaSize));
                    OnPropertyChanged(nameof(CanChangeOutputColor));
                    OnPropertyChanged(nameof(SupportsDuplexPrinting));
                    OnPropertyChanged(nameof(SupportsCopies));
                    OnPropertyChanged(nameof(Copies));
                }

                OnPropertyChanged(nameof(SelectedPrinter));
            }
        }

        /// <summary>
        /// Offers only A4 and Letter, ordered by enum value; the result is null when the printer
        /// reports no capabilities.
        /// </summary>
        public IReadOnlyCollection<PageMediaSize> UsablePageMediaSizes =>
            PrintingService.SelectedPrinter.PrintCapabilities?.PageMediaSizeCapability
                .Where(p => p.PageMediaSizeName is PageMediaSizeName.ISOA4 || p.PageMediaSizeName is PageMediaSizeName.NorthAmericaLetter)
                .OrderBy(p => p.PageMediaSizeName)
                .ToList();

        /// <summary>
        /// When the service returns null, a one-element list holding only the PDF printer is
        /// returned instead.
        /// </summary>
        public IEnumerable<IPrinter> Printers
        {
            get
            {
                var printers = PrintingService.Printers;

                if (null == printers)
                {
                    printers = new List<IPrinter>();
                    printers.Add(PrintingService.PdfPrinter);
                }

                return printers;
            }
        }
        /// <summary>
        /// Fixed choices from 1 to 10; a new array is built on each read.
        /// </summary>
        public IReadOnlyCollection<int> CopiesCollection => new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        /// <summary>
        /// Copies, duplexing and colour pass straight through to the selected printer without
        /// raising notifications of their own; Update raises Copies and the capability list updates
        /// raise the other two.
        /// </summary>
        public int Copies
        {
            get => PrintingService.SelectedPrinter.CopyCount;
            set => PrintingService.SelectedPrinter.CopyCount = value;
        }
        public Duplexing SelectedDuplexing
        {
            get => PrintingService.SelectedPrinter.Duplexing;
            set => PrintingService.SelectedPrinter.Duplexing = value;
        }
        public OutputColor SelectedOutputColor
        {
            get => PrintingService.SelectedPrinter.OutputColor;
            set => PrintingService.SelectedPrinter.OutputColor = value;
        }

        #region Localized Properties
        public string LocalizedPrintLabel => LanguageReader.Instance.GetString(StringIDEnum.Common_Print);
        public string LocalizedPageSizeLabel => LanguageReader.Instance.GetString(StringIDEnum.Common_PageSize);
        public string LocalizedColorModeLabel => LanguageReader.Instance.GetString(StringIDEnum.Common_ColorMode);
        public string LocalizedPagesModeLabel => LanguageReader.Instance.GetString(StringIDEnum.PAGES_MODE);
        public string LocalizedCopiesModeLabel => LanguageReader.Instance.GetString(StringIDEnum.COPIES_MODE);
        public string LocalizedCancelLabel => LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Cancel);
        public string LocalizedPrinterLabel => LanguageReader.Instance.GetString(StringIDEnum.Common_Printer);
        /// <summary>
        /// A null anywhere in the Document, Preview, paginator chain makes the count concatenate as
        /// an empty string, so only the two labels remain; UpdateMargin raises this again because
        /// margins change the page count.
        /// </summary>
        public string LocalizedTotalPagesLabel => LanguageReader.Instance.GetString(StringIDEnum.TOTAL_PAGES) + ": " + PrintingService.Document?.Preview?.DocumentPaginator?.PageCount + " " + LanguageReader.Instance.GetString(StringIDEnum.PAGES);
        #endregion Localized Properties

        #region Boolean Properties
        /// <summary>
        /// Needs at least two entries left after the A4 and Letter filter, for example one of each.
        /// </summary>
        public bool CanChangePageMediaSize => PrintingService.SelectedPrinter.PrintCapabilities != null && UsablePageMediaSizes?.Count > 1;
        /// <summary>
        /// The lifted comparison is false when capabilities are null (null &gt; 1 is false), so
        /// these flags are true only when the printer reports more than one option.
        /// </summary>
        public bool CanChangeOutputColor => PrintingService.SelectedPrinter.PrintCapabilities?.OutputColorCapability.Count > 1;
        public bool SupportsDuplexPrinting => PrintingService.SelectedPrinter.PrintCapabilities?.DuplexingCapability.Count > 1;
        public bool SupportsCopies => PrintingService.SelectedPrinter.PrintCapabilities?.MaxCopyCount > 1;
        #endregion Boolean Properties

        #region Tracking
        /// <summary>
        /// A lazy iterator whose values are read only when it is enumerated, as in Print. Unknown
        /// duplexing is reported as OneSided and copy counts below 1 as 1, so Copies 0 is tracked
        /// as "1".
        /// </summary>
        public IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return Tuple.Create("Printer", m_currentPrinter.Name);
                yield return Tuple.Create("PageMediaSize", m_currentPrinter.PageMediaSize.PageMediaSizeName.ToString());
                yield return Tuple.Create("OutputColor", m_currentPrinter.OutputColor.ToString());
                yield return Tuple.Create("Duplexing", (SelectedDuplexing != Duplexing.Unknown ? SelectedDuplexing : Duplexing.OneSided).ToString());
                yield return Tuple.Create("Copies", Math.Max(1, Copies).ToString());
                yield return Tuple.Create("PageCount", PrintingService.Document.Preview.DocumentPaginator.PageCount.ToString());
            }
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// One-sided is always offered. Long-edge duplex is preferred over short-edge and at most
        /// one of them is added, both under the same two-sided label: a printer reporting both gets
        /// {OneSided, TwoSidedLongEdge}, and one without capabilities gets only OneSided.
        /// </summary>
        private void UpdateDuplexingCapabilityList()
        {
            var capability = new Dictionary<Duplexing, string>();

            capability.Add(Duplexing.OneSided, LanguageReader.Instance.GetString(StringIDEnum.PRINTING_ONE_SIDED));

            var selectedPrinterCapabilities = PrintingService.SelectedPrinter.PrintCapabilities;

            if (null != selectedPrinterCapabilities)
            {
                if (selectedPrinterCapabilities.DuplexingCapability.Contains(Duplexing.TwoSidedLongEdge))
                {
                    capability.Add(Duplexing.TwoSidedLongEdge, LanguageReader.Instance.GetString(StringIDEnum.PRINTING_TWO_SIDED));
                }
                else if (selectedPrinterCapabilities.DuplexingCapability.Contains(Duplexing.TwoSidedShortEdge))
                {
                    capability.Add(Duplexing.TwoSidedShortEdge, LanguageReader.Instance.GetString(StringIDEnum.PRINTING_TWO_SIDED));
                }
            }

            DuplexingCapability = capability;

            OnPropertyChanged(nameof(DuplexingCapability));
            // Raised so the selection control matches the printer's current value against the new
            // dictionary.
            OnPropertyChanged(nameof(SelectedDuplexing));
            OnPropertyChanged(nameof(SupportsDuplexPrinting));
        }

        /// <summary>
        /// Monochrome is preferred over Grayscale under the same label, and Color is added on its
        /// own. Grayscale plus Color gives {Grayscale, Color}, and a printer without capabilities
        /// leaves the dictionary empty.
        /// </summary>
        private void UpdateOutputColorCapabilityList()
        {
            var capability = new Dictionary<OutputColor, string>();

            if (null != PrintingService.SelectedPrinter.PrintCapabilities)
            {
                if (PrintingService.SelectedPrinter.PrintCapabilities.OutputColorCapability.Contains(OutputColor.Monochrome))
                {
                    capability.Add(OutputColor.Monochrome, LanguageReader.Instance.GetString(StringIDEnum.OUTPUT_MONOCHROME));
                }
                else if (PrintingService.SelectedPrinter.PrintCapabilities.OutputColorCapability.Contains(OutputColor.Grayscale))
                {
                    capability.Add(OutputColor.Grayscale, LanguageReader.Instance.GetString(StringIDEnum.OUTPUT_MONOCHROME));
                }

                if (PrintingService.SelectedPrinter.PrintCapabilities.OutputColorCapability.Contains(OutputColor.Color))
                {
                    capability.Add(OutputColor.Color, LanguageReader.Instance.GetString(StringIDEnum.OUTPUT_COLOR));
                }
            }

            OutputColorCapability = capability;

            OnPropertyChanged(nameof(OutputColorCapability));
            OnPropertyChanged(nameof(SelectedOutputColor));
            OnPropertyChanged(nameof(CanChangeOutputColor));
        }

        /// <summary>
        /// Pairs the header and footer metadata with the provider's templates at the time of the
        /// call and appends the entry; the preview shows it only after UpdateContent.
        /// </summary>
        private void AddDocument(IDocumentMetaData header, IDocumentMetaData footer, FlowDocument document)
        {
            var documentContent = new Content
            {
                Header = new Renderable
                {
                    Content = header,
                    Template = PrintTemplateProvider.HeaderTemplate,
                },
                Footer = new Renderable
                {
                    Content = footer,
                    Template = PrintTemplateProvider.FooterTemplate,
                },
                Blocks = document,
            };

            m_contentList.Add(documentContent);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Calls the derived factories in the order header, footer, content.
        /// </summary>
        protected void AddDocument() => AddDocument(CreateHeader(), CreateFooter(), CreateContent());

        /// <summary>
        /// Builds one block per view model in input order, with the template chosen by each
        /// object's runtime type.
        /// </summary>
        protected FlowDocument CreateContent(IEnumerable<object> viewModels)
        {
            var document = new FlowDocument().Initialize();

            foreach (var viewModel in viewModels)
            {
                document.AddBlock(PrintTemplateProvider[viewModel.GetType()], viewModel);
            }

            return document;
        }

        protected void UpdateContent()
        {
            // Does nothing when the service has no document.
            PrintingService.Document?.SetContent(m_contentList);
        }

        /// <summary>
        /// Detaching first keeps a previously selected printer's page-size changes from re-running
        /// UpdateMargin. Margins are applied before the capability lists are rebuilt, and the
        /// page-size, copies and capability flags are raised last.
        /// </summary>
        protected void Update()
        {
            if (null != m_currentPrinter)
            {
                m_currentPrinter.PropertyChanged -= SelectedPrinter_PropertyChanged;
            }

            m_currentPrinter = PrintingService.SelectedPrinter;
            m_currentPrinter.PageOrientation = PageOrientation.Portrait;
            m_currentPrinter.PropertyChanged += SelectedPrinter_PropertyChanged;

            UpdateMargin();

            UpdateDuplexingCapabilityList();
            UpdateOutputColorCapabilityList();

            OnPropertyChanged(nameof(CanChangePageMediaSize));
            OnPropertyChanged(nameof(UsablePageMediaSizes));
            OnPropertyChanged(nameof(SupportsCopies));
            OnPropertyChanged(nameof(Copies));
        }
        #endregion

        #region Event Handlers
        private void SelectedPrinter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only page-size changes matter here, because margins depend on nothing else.
            if (e.PropertyName == nameof(IPrinter.PageMediaSize))
            {
                UpdateMargin();
            }
        }
        #endregion

        #region Public Commands / Actions
        /// <summary>
        /// Letter gets the letter margins; any other size, or no size, gets the A4 margins.
        /// </summary>
        public void UpdateMargin()
        {
            var mediaSize = PrintingService.SelectedPrinter.PageMediaSize;

            if (null != mediaSize)
            {
                PrintingService.Document.Margin = mediaSize.PageMediaSizeName == PageMediaSizeName.NorthAmericaLetter
                        ? m_letterMargin
                        : m_a4Margin;
            }
            else
            {
                PrintingService.Document.Margin = m_a4Margin;
            }

            OnPropertyChanged(nameof(LocalizedTotalPagesLabel));
        }

        private void Close()
        {
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Declared async void so it can await the error dialog. Tracking runs first, then the view
        /// closes before printing starts, and an exception from any of the three steps goes to the
        /// error prompt.
        /// </summary>
        private async void Print()
        {
            try
            {
                // Joins this dialog's print settings with the report settings' own tracked
                // properties into one list.
                Tracker.Instance.TrackEvent("PRINT", "Session", "Session was printed.", properties: TrackedProperties.Concat(SettingsManager.Get<ReportSettings>().GetTrackedProperties()).ToList());
                Close();
                PrintingService?.Print();
            }
            catch (Exception e)
            {
                await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.NoQuestionSaveDataAndShutdown, e, StringIDEnum.ERROR_WHILE_PRINTING);
            }
        }
        #endregion
    }
}
