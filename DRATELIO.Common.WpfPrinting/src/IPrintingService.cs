/*
 * Prints the document on the selected printer; the PDF printer is always there to select.
 */
using System.Collections.Generic;

namespace DRATELIO.Common.WpfPrinting
{
    public interface IPrintingService
    {
        /// <summary>
        /// The printers found by the last RefreshPrinters, the PDF printer last; null before.
        /// </summary>
        IList<IPrinter> Printers { get; }

        IPdfPrinter PdfPrinter { get; }

        IPrinter SelectedPrinter { get; set; }

        PrintDocument Document { get; }

        void RefreshPrinters();

        void Print();
    }
}
