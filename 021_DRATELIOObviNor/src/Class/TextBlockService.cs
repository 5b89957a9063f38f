/*
 * Keeps a read-only attached IsTextTrimmed flag current on every TextBlock by recalculating it
 * whenever any TextBlock changes size. The static IsEnabled switch skips the calculation and
 * leaves the flag false.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.Class
{
    public class TextBlockService
    {
        public static readonly DependencyPropertyKey IsTextTrimmedKey =
            DependencyProperty.RegisterAttachedReadOnly(
                "IsTextTrimmed", typeof(bool), typeof(TextBlockService), new PropertyMetadata(false));

        public static readonly DependencyProperty IsTextTrimmedProperty = IsTextTrimmedKey.DependencyProperty;

        public static bool IsEnabled { get; set; } = true;

        static TextBlockService()
        {
            // The final true makes the handler also receive SizeChanged events already marked
            // handled.
            EventManager.RegisterClassHandler(typeof(TextBlock),
                FrameworkElement.SizeChangedEvent,
                new SizeChangedEventHandler(OnTextBlockSizeChanged),
                true);
        }

        /// <summary>
        /// Calling this runs the static constructor first, which registers the class handler.
        /// </summary>
        public static void Register()
        {

        }

        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static bool GetIsTextTrimmed(TextBlock target) => (bool)(target?.GetValue(IsTextTrimmedProperty) ?? false);

        private static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Calculating is very expensive, so only enable if needed
            var textBlock = sender as TextBlock;
            textBlock?.SetValue(IsTextTrimmedKey, IsEnabled && CalculateIsTextTrimmed(textBlock));
        }

        private static bool CalculateIsTextTrimmed(TextBlock textBlock)
        {
            if (textBlock.TextTrimming == TextTrimming.None
                || textBlock.TextWrapping != TextWrapping.NoWrap
                || textBlock.ActualWidth <= 0)
            {
                return false;
            }

            // Measuring with unbounded size gives the width the full untrimmed text wants, margins
            // included. Example: ActualWidth 100 with margins 5 and 5 makes 110, so a desired
            // width of 150 means the text is trimmed.
            textBlock.Measure(new Size(double.MaxValue, double.MaxValue));

            return (textBlock.ActualWidth + textBlock.Margin.Left + textBlock.Margin.Right) < textBlock.DesiredSize.Width;
        }
    }
}
