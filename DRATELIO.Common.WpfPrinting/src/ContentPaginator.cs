/*
 * Cuts the documents' flowing blocks into pages of the page size inside the margin, and puts each
 * document's header above and its footer below every page of it. Pages are numbered per document.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DRATELIO.Common.WpfPrinting
{
    /// <summary>
    /// Flattens every page of every document into one list, so a page number of the whole print job
    /// maps directly to a document, its own paginator and the page's index within that document.
    /// </summary>
    internal class ContentPaginator : DocumentPaginator
    {
        private readonly List<(Content content, DocumentPaginator paginator, int index)> m_pages = new List<(Content, DocumentPaginator, int)>();
        private readonly Thickness m_margin;

        public ContentPaginator(IEnumerable<Content> contents, Size pageSize, Thickness margin)
        {
            PageSize = pageSize;
            m_margin = margin;

            foreach (var content in contents)
            {
                var blocks = content.Blocks;
                blocks.PageWidth = pageSize.Width;
                blocks.PageHeight = pageSize.Height;
                // An unbounded column width gives a single column over the whole width between the
                // paddings.
                blocks.ColumnWidth = double.PositiveInfinity;
                // The top and bottom padding reserve the header's and footer's heights so the text
                // never runs under them; these heights are measured with page numbers 0 of 0, so a
                // header or footer whose height depends on the numbers can come out taller on a
                // page than the space kept for it.
                blocks.PagePadding = new Thickness(margin.Left, margin.Top + Render(content.Header).DesiredSize.Height,
                    margin.Right, margin.Bottom + Render(content.Footer).DesiredSize.Height);

                var paginator = ((IDocumentPaginatorSource)blocks).DocumentPaginator;
                // PageCount is only valid once the count has been computed, which the loop below
                // relies on.
                paginator.ComputePageCount();
                for (var index = 0; index < paginator.PageCount; index++)
                {
                    m_pages.Add((content, paginator, index));
                }
            }
        }

        /// <summary>
        /// All pages are counted in the constructor, so the count is final as soon as the object
        /// exists.
        /// </summary>
        public override bool IsPageCountValid => true;

        public override int PageCount => m_pages.Count;

        public override Size PageSize { get; set; }

        public override IDocumentPaginatorSource Source => null;

        public override DocumentPage GetPage(int pageNumber)
        {
            var (content, paginator, index) = m_pages[pageNumber];
            var page = paginator.GetPage(index);

            var visual = new ContainerVisual();
            visual.Children.Add(page.Visual);

            // Numbers count per document: index 1 of a three-page document shows page 2 of 3.
            var header = Render(content.Header, paginator.PageCount, index + 1);
            header.Arrange(new Rect(new Point(m_margin.Left, m_margin.Top), header.DesiredSize));
            visual.Children.Add(header);

            var footer = Render(content.Footer, paginator.PageCount, index + 1);
            // Puts the footer's bottom edge on the bottom margin: with a page height of 1122, a
            // bottom margin of 40 and a footer height of 30, its top is at 1052.
            footer.Arrange(new Rect(new Point(m_margin.Left, PageSize.Height - m_margin.Bottom - footer.DesiredSize.Height), footer.DesiredSize));
            visual.Children.Add(footer);

            return new DocumentPage(visual, PageSize, page.BleedBox, page.ContentBox);
        }

        private ContentPresenter Render(Renderable renderable, int numberOfPages = 0, int pageNumber = 0)
        {
            // The numbers are written into the content object itself, which every page of the
            // document shares, so each page must set them right before it renders.
            if (renderable?.Content is IDocumentMetaData metaData)
            {
                metaData.NumberOfPages = numberOfPages;
                metaData.PageNumber = pageNumber;
            }

            var presenter = new ContentPresenter { Content = renderable?.Content, ContentTemplate = renderable?.Template };
            // The width is the page width less both side margins and the height is unbounded, so
            // DesiredSize.Height is the natural height of the content.
            presenter.Measure(new Size(PageSize.Width - m_margin.Left - m_margin.Right, double.PositiveInfinity));
            presenter.Arrange(new Rect(presenter.DesiredSize));
            presenter.UpdateLayout();
            return presenter;
        }
    }
}
