/*
 * Helpers for running work on the UI thread, choosing a printer's page size and serializing
 * fixed documents to XPS.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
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
    }
}
