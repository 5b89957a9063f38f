/*
 * Builds the flow documents that the printing service paginates: one column over the page width,
 * each block rendered from a view model by its data template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DRATELIO.Common.WpfPrinting
{
    public static class FlowDocumentExtensions
    {
        public static FlowDocument Initialize(this FlowDocument document)
        {
            document.ColumnWidth = double.PositiveInfinity;
            document.PagePadding = new Thickness(0);
            return document;
        }

        public static void AddBlock(this FlowDocument document, DataTemplate template, object content)
        {
            document.Blocks.Add(new BlockUIContainer(new ContentPresenter { Content = content, ContentTemplate = template }));
        }
    }
}
