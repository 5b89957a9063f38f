/*
 * A printer that writes the document to a file instead of paper.
 */
namespace DRATELIO.Common.WpfPrinting
{
    public interface IPdfPrinter : IPrinter
    {
        string Filename { get; set; }
    }
}
