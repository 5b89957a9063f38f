// Stand-in for the operating system's PDF printer, which this machine does not have: it keeps the
// file name and page size it is given and writes the printed pages to the file (making its folder)
// as an XPS document (no PDF conversion).
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace DRATELIO.Common.WpfPrinting
{
    public class PdfPrinter : IPdfPrinter
    {
        private PageMediaSize m_pageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name => "PDF";

        public PrintCapabilities PrintCapabilities => null;

        public string Filename { get; set; }

        public PageOrientation PageOrientation { get; set; } = PageOrientation.Portrait;

        public int CopyCount { get; set; } = 1;

        public Duplexing Duplexing { get; set; } = Duplexing.OneSided;

        public OutputColor OutputColor { get; set; } = OutputColor.Color;

        public PageMediaSize PageMediaSize
        {
            get => m_pageMediaSize;
            set
            {
                m_pageMediaSize = value;
                OnPropertyChanged();
            }
        }

        public void Print(DocumentPaginator paginator)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Filename));
            File.Delete(Filename);
            using (var xpsDocument = new XpsDocument(Filename, FileAccess.ReadWrite))
            {
                XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(paginator);
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
