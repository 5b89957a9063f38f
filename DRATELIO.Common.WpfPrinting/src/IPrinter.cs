/*
 * A printer that documents are sent to, with its capabilities and the page size, orientation,
 * copies, duplexing and colour it prints with.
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

        PageOrientation PageOrientation { get; set; }

        int CopyCount { get; set; }

        Duplexing Duplexing { get; set; }

        OutputColor OutputColor { get; set; }

        void Print(DocumentPaginator paginator);
    }
}
