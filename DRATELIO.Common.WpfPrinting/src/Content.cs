/*
 * One document to print: the flowing blocks, and the header and footer repeated on each of its pages.
 */
using System.Windows.Documents;

namespace DRATELIO.Common.WpfPrinting
{
    public class Content
    {
        public Renderable Header { get; set; }

        public Renderable Footer { get; set; }

        public FlowDocument Blocks { get; set; }
    }
}
