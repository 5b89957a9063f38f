/*
 * A printer that documents are sent to, with its capabilities and the page size it prints on.
 */
using System.ComponentModel;
using System.Printing;
using System.Windows.Documents;

namespace DRATELIO.Common.WpfPrinting
{
    public interface IPrinter : INotifyPropertyChanged
    {
        string Name { get; }

        /// <summary>
        /// What the printer supports; null when the printer does not report it.
        /// </summary>
        PrintCapabilities PrintCapabilities { get; }

        PageMediaSize PageMediaSize { get; set; }

        void Print(DocumentPaginator paginator);
    }
}
