/*
 * Produces a PDF report by pointing a freshly created printing service at its PDF printer, with
 * the page size from the export settings and the target as the file name, then printing. Setup
 * failures are shown to the user and return false, while failures during printing propagate.
 */
using System;
using System.Threading.Tasks;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using static DRATELIO.ViewModelsLib.Class.ExtensionMethods;

namespace DRATELIO.ViewModelsLib.Exporting;

public class PdfExporter : ISessionExporter<string>
{
    public PdfExporter(Func<IPrintingService> printingServiceCreator)
    {
        PrintingServiceCreator = printingServiceCreator ?? throw new ArgumentNullException(nameof(printingServiceCreator));
    }

    protected Func<IPrintingService> PrintingServiceCreator { get; }

    public bool Export(string target, IPatient patient, ISession session)
    {
        // A factory returning null throws here, before the try, so that case is not reported
        // through the dialog.
        var printingService = PrintingServiceCreator() ?? throw new NullReferenceException();

        try
        {
            printingService.PdfPrinter.TrySetPageSize(SettingsManager.Get<ExportSettings>().PdfPageSize);
            printingService.PdfPrinter.Filename = target;
            // The file name and page size are set before the PDF printer is selected, and all
            // three are set before Print.
            printingService.SelectedPrinter = printingService.PdfPrinter;
        }
        catch (Exception ex)
        {
            DialogHandler.PromptUserAndLogError(this, ErrorEnum.Error, ex, "Failed to set up PDF export.");
            
            return false;
        }

        printingService.Print();
        
        return true;
    }

    public Task<bool> ExportAsync(string target, IPatient patient, ISession session)
    {
        // Export runs synchronously on the caller's thread, and its result is wrapped in an
        // already completed task.
        return Task.FromResult(Export(target, patient, session));
    }
}
