/*
 * Holds a piece of text with an optional brush and nullable bold, italic and underline flags, all
 * settable after construction.
 */
using System.Windows.Media;

namespace DRATELIO.ViewModelsLib.Class
{
	public class RichString
	{
		public RichString(string text, SolidColorBrush brush = null)
		{
			Text = text;
			Brush = brush;
		}

		public string Text { get; set; }
		public SolidColorBrush Brush { get; set; }

		public bool? IsBold { get; set; }
		public bool? IsItalic { get; set; }
		public bool? IsUnderlined { get; set; }
	}
}
