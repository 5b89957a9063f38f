/*
 * Helpers for running work on the UI thread, laying elements out off screen, choosing a printer's
 * page size and serializing fixed documents to XPS, and the formatting helpers of the measurement
 * view models.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using DRATELIO.Common.WpfPrinting;

namespace DRATELIO.ViewModelsLib.Class
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Runs the function on the application's UI thread and completes with its result.
        /// </summary>
        public static Task<T> RunOnUiAsync<T>(Func<T> func) => Application.Current.Dispatcher.InvokeAsync(func).Task;

        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it; does nothing once the
        /// dispatcher is shutting down.
        /// </summary>
        public static void SafeInvoke(this System.Windows.Threading.Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else if (!dispatcher.HasShutdownStarted)
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Lays the element out at its desired size without showing it, so that it can be printed
        /// or rendered into a document.
        /// </summary>
        public static void RenderOffScreen(this FrameworkElement element)
        {
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            element.Arrange(new Rect(element.DesiredSize));
            element.UpdateLayout();
        }

        /// <summary>
        /// The width of the size for a horizontal orientation, the height for a vertical one.
        /// </summary>
        public static double GetSide(this Size size, System.Windows.Controls.Orientation orientation)
            => System.Windows.Controls.Orientation.Horizontal == orientation ? size.Width : size.Height;

        /// <summary>
        /// Sets the printer's page size when it supports the size, or when it does not report its
        /// capabilities; returns false and leaves the page size otherwise.
        /// </summary>
        public static bool TrySetPageSize(this IPrinter printer, PageMediaSizeName pageMediaSizeName)
        {
            var pageMediaSize = printer.PrintCapabilities == null
                ? new PageMediaSize(pageMediaSizeName)
                : printer.PrintCapabilities.PageMediaSizeCapability.FirstOrDefault(p => p.PageMediaSizeName == pageMediaSizeName);
            if (pageMediaSize == null)
            {
                return false;
            }

            printer.PageMediaSize = pageMediaSize;
            return true;
        }

        /// <summary>
        /// Gets the name of the printer's page size; returns false, with the default name, when the
        /// printer has none.
        /// </summary>
        public static bool TryGetPageSize(this IPrinter printer, out PageMediaSizeName pageMediaSizeName, PageMediaSizeName defaultPageMediaSizeName)
        {
            var name = printer?.PageMediaSize?.PageMediaSizeName;
            pageMediaSizeName = name ?? defaultPageMediaSizeName;
            return name.HasValue;
        }

        /// <summary>
        /// The document sequence as an XPS package, Base64-encoded.
        /// </summary>
        public static string ToBase64XpsString(this FixedDocumentSequence documentSequence)
        {
            using (var stream = new MemoryStream())
            {
                using (var package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
                using (var xpsDocument = new XpsDocument(package))
                {
                    XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(documentSequence);
                }

                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Frequency label: values from 1000 on in thousands with a k, e.g. 1500 gives "1.5k", 250 gives "250".
        /// </summary>
        public static string ToKSuffixNumberString(this double value) =>
            Math.Abs(value) >= 1000 ? (value / 1000).ToString("0.###") + "k" : value.ToString("0.###");

        public static string ToKSuffixNumberString(this int value) => ((double)value).ToKSuffixNumberString();

        public static bool IsElementOf(this double value, params double[] values) => values.Contains(value);

        /// <summary>
        /// A measured value for display, with the offset added, rounded (or cut down) to one decimal,
        /// or two when asked; a value that was not measured (NaN, infinite, 9999 or beyond) gives "--".
        /// </summary>
        public static string GetValidatedDoubleString(this double value, bool roundingDown = false, double offset = 0, bool twoDecimals = false)
        {
            value += offset;
            if (double.IsNaN(value) || double.IsInfinity(value) || Math.Abs(value) >= 9999)
            {
                return "--";
            }

            var factor = twoDecimals ? 100.0 : 10.0;
            var rounded = roundingDown ? Math.Floor(value * factor) / factor : Math.Round(value * factor, MidpointRounding.AwayFromZero) / factor;
            return rounded.ToString(twoDecimals ? "0.00" : "0.#");
        }

        public static RichString ToRichString(this string text) => new RichString(text);

        public static RichString ToRichString(this char character) => new RichString(character.ToString());

        public static RichString ToRichString(this StringBuilder stringBuilder) => new RichString(stringBuilder.ToString());

        /// <summary>
        /// A half-transparent copy of the brush's color.
        /// </summary>
        public static SolidColorBrush ToTransparentBrush(this SolidColorBrush brush) =>
            new SolidColorBrush(Color.FromArgb(0x80, brush.Color.R, brush.Color.G, brush.Color.B));

        public static BitmapImage ToBitmapImage(this byte[] data)
        {
            var image = new BitmapImage();
            using (var stream = new MemoryStream(data))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }

            image.Freeze();
            return image;
        }
    }
}
