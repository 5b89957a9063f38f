/*
 * Prints the document on the selected printer; the PDF printer is always there to select.
 */
namespace DRATELIO.Common.WpfPrinting
{
    public interface IPrintingService
    {
        IPdfPrinter PdfPrinter { get; }

        IPrinter SelectedPrinter { get; set; }

        PrintDocument Document { get; }

        void Print();
    }
}
