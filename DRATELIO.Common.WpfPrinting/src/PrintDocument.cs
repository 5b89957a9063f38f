/*
 * The document to print, as the fixed pages that the preview shows.
 */
using System.Windows.Documents;

namespace DRATELIO.Common.WpfPrinting
{
    public class PrintDocument
    {
        public FixedDocumentSequence Preview { get; set; } = new FixedDocumentSequence();
    }
}
