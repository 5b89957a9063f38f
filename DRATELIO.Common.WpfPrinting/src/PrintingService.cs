/*
 * Prints the document's preview pages on the selected printer, which starts as the PDF printer;
 * RefreshPrinters lists the operating system's printers and selects its default printer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing;

namespace DRATELIO.Common.WpfPrinting
{
    /// <summary>
    /// The constructor creates the PDF printer, selects it and builds a document that asks for the
    /// selected printer's page size each time it lays out pages. Because of that, changing
    /// SelectedPrinter only changes the page size at the next layout, not the preview already
    /// built. RefreshPrinters replaces both the list and the selection, and Print sends whatever
    /// preview pages exist at the time of the call.
    /// </summary>
    public class PrintingService : IPrintingService
    {
        public PrintingService()
        {
            PdfPrinter = new PdfPrinter();
            SelectedPrinter = PdfPrinter;
            Document = new PrintDocument(() => SelectedPrinter?.PageMediaSize);
        }

        /// <summary>
        /// Printers stays null until RefreshPrinters has run once.
        /// </summary>
        public IList<IPrinter> Printers { get; private set; }

        public IPdfPrinter PdfPrinter { get; }

        public IPrinter SelectedPrinter { get; set; }

        public PrintDocument Document { get; }

        public void RefreshPrinters()
        {
            var printServer = new LocalPrintServer();
            // The PDF printer is appended after the system queues, so it is always the last entry.
            Printers = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections })
                .Select(queue => (IPrinter)new QueuePrinter(queue))
                .Append(PdfPrinter)
                .ToList();

            var defaultPrinterName = LocalPrintServer.GetDefaultPrintQueue()?.FullName;
            // If there is no default queue, or its name matches no listed printer, the PDF printer
            // is selected.
            SelectedPrinter = Printers.FirstOrDefault(p => p.Name == defaultPrinterName) ?? PdfPrinter;
        }

        public void Print() => SelectedPrinter.Print(Document.Preview.DocumentPaginator);
    }
}
