/*
 * The document to print, as the fixed pages that the preview shows. Setting the content or the
 * margin lays the content out again on pages of the selected printer's page size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace DRATELIO.Common.WpfPrinting
{
    public class PrintDocument
    {
        private readonly Func<PageMediaSize> m_pageMediaSize;
        private List<Content> m_contents = new List<Content>();
        private Thickness m_margin;
        private Uri m_packageUri;

        public PrintDocument() : this(() => null)
        {
        }

        public PrintDocument(Func<PageMediaSize> pageMediaSize)
        {
            m_pageMediaSize = pageMediaSize;
        }

        public FixedDocumentSequence Preview { get; set; } = new FixedDocumentSequence();

        public Thickness Margin
        {
            get => m_margin;
            set
            {
                m_margin = value;
                Paginate();
            }
        }

        public void SetContent(List<Content> contents)
        {
            m_contents = contents ?? new List<Content>();
            Paginate();
        }

        private void Paginate()
        {
            if (!m_contents.Any())
            {
                return;
            }

            // Sizes in 1/96 inch; a size known only by its name is A4 unless it is US Letter.
            var pageMediaSize = m_pageMediaSize();
            var pageSize = pageMediaSize?.Width != null && pageMediaSize.Height != null
                ? new Size(pageMediaSize.Width.Value, pageMediaSize.Height.Value)
                : PageMediaSizeName.NorthAmericaLetter == pageMediaSize?.PageMediaSizeName ? new Size(816, 1056) : new Size(793.7, 1122.5);

            if (m_packageUri != null)
            {
                PackageStore.RemovePackage(m_packageUri);
            }

            m_packageUri = new Uri("pack://" + Guid.NewGuid().ToString("N") + ".xps");
            var package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
            PackageStore.AddPackage(m_packageUri, package);
            var xpsDocument = new XpsDocument(package, CompressionOption.NotCompressed, m_packageUri.AbsoluteUri);
            XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(new ContentPaginator(m_contents, pageSize, m_margin));
            Preview = xpsDocument.GetFixedDocumentSequence();
        }
    }
}
