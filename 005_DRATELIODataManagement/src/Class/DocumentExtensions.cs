using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace DRATELIO.DataManagement.Class
{
  public static class DocumentExtensions
  {
    public static FlowDocument ToFlowDocument(this string xamlString)
    {
      if (string.IsNullOrEmpty(xamlString))
        return new FlowDocument();

      var document = new FlowDocument();
      try
      {
        if (!(XamlReader.Parse(xamlString) is FlowDocument xamlDoc))
          return new FlowDocument();
        document = xamlDoc;
      }
      catch (XamlParseException)
      {
        // If XamlString contains invalid XAML code, we catch the exception and return
        // an empty FlowDocument to avoid that the application crashes.
      }
      return document;
    }

    public static byte[] ToRtfBytes(this FlowDocument doc)
    {
      var range = new TextRange(doc.ContentStart, doc.ContentEnd);

      // Workaround for getting Arial used as the default font instead of MS Sans Serif 
      // or any other system font.
      range.ApplyPropertyValue(TextElement.FontFamilyProperty, "Arial");

      using (var stream = new MemoryStream())
      {
        range.Save(stream, DataFormats.Rtf);
        return stream.ToArray();
      }
    }

    public static FlowDocument RawNotesToFlowDocument(this string text)
    {
      var doc = new FlowDocument();
      var info = new Paragraph(new Run(text))
      {
        FontFamily = new FontFamily("NotoSans"),
        FontStyle = FontStyles.Normal,
        TextAlignment = TextAlignment.Left,
        Foreground = Brushes.Black
      };

      doc.Blocks.Add(info);
      return doc;
    }

    public static bool IsEmpty(this FlowDocument rtb)
    {
      if (rtb?.Blocks == null)
        return true;
      if (rtb.Blocks.Count == 0)
        return true;
      var start = rtb.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
      var end = rtb.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);
      return end != null && start != null && start.CompareTo(end) == 0;
    }

    public static string GetXaml(this IDocumentPaginatorSource flowDocument) => XamlWriter.Save(flowDocument);

    public static string GetRawText(this FlowDocument document, bool removeLineBreaks)
    {
      // ContentStart always contains '\r\n' even for an empty RTB, so trim these chars away.
      var text = new TextRange(document.ContentStart, document.ContentEnd).Text.Trim();
      if (removeLineBreaks)
        text = text.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
      return text;
    }

  }
}
