/*
 * Shows a sequence of RichString items as this TextBlock's inline runs. Whenever RichStrings gets
 * a new value, the change callback discards the current inlines and rebuilds them in order, one
 * per item.
 */
using DRATELIO.ObviNor.Class;
using DRATELIO.ViewModelsLib.Class;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DRATELIO.ObviNor.Controls
{
    public class RichTextBlock : TextBlock
    {
        public static readonly DependencyProperty RichStringsProperty = DependencyProperty.Register(nameof(RichStrings), typeof(IEnumerable<RichString>), typeof(RichTextBlock), new PropertyMetadata(null, new PropertyChangedCallback(OnRichStringsChanged)));

        public IEnumerable<RichString> RichStrings
        {
            get { return (IEnumerable<RichString>)GetValue(RichStringsProperty); }
            set { SetValue(RichStringsProperty, value); }
        }

        private static void OnRichStringsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RichTextBlock rtb)
            {
                rtb.Inlines.Clear();
                // A null sequence leaves the block empty. The callback runs only when a new value
                // is assigned, so changing items inside the same collection does not refresh the
                // text.
                rtb.Inlines.AddRange(rtb.RichStrings?.Select(r => r.ToInline()) ?? Enumerable.Empty<Inline>());
            }
        }
    }
}
