/*
 * Prints the document's preview pages on the selected printer, which starts as the PDF printer.
 */
namespace DRATELIO.Common.WpfPrinting
{
    public class PrintingService : IPrintingService
    {
        public PrintingService()
        {
            PdfPrinter = new PdfPrinter();
            SelectedPrinter = PdfPrinter;
        }

        public IPdfPrinter PdfPrinter { get; }

        public IPrinter SelectedPrinter { get; set; }

        public PrintDocument Document { get; } = new PrintDocument();

        public void Print() => SelectedPrinter.Print(Document.Preview.DocumentPaginator);
    }
}
