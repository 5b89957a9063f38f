/*
 * What a page's header or footer shows of the document: the page's number and the number of pages.
 * The printing service sets both before it renders the header or footer of a page.
 */
namespace DRATELIO.Common.WpfPrinting
{
    public interface IDocumentMetaData
    {
        int NumberOfPages { get; set; }

        int PageNumber { get; set; }
    }
}
