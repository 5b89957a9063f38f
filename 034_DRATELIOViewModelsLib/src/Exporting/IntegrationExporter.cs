/*
 * Writes a session's results for practice software according to the integration settings: first a
 * data file in GDT or XML form, then, if enabled, a PDF report. File paths are built from the
 * settings' export directory and configured file names. Export stops before the report when the
 * data step fails, because && short-circuits.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using Path = System.IO.Path;

namespace DRATELIO.ViewModelsLib.Exporting;

public class IntegrationExporter
    (
    IntegrationSettings integrationSettings,
    Func<IEnumerable<ITestData>> testDataProvider,
    Func<IExtraData<string>> extraDataProvider,
    Func<IPrintingService> printingServiceCreator
    ) : ISessionExporter<string>
{
    private IntegrationSettings IntegrationSettings { get; } = integrationSettings;
    private Func<IEnumerable<ITestData>> TestDataProvider { get; } = testDataProvider;
    private Func<IPrintingService> PrintingServiceCreator { get; } = printingServiceCreator;
    private Func<IExtraData<string>> ExtraDataProvider { get; } = extraDataProvider;
    /// <summary>
    /// Null when no PDF report is wanted. Otherwise the report path is computed here and also
    /// passed to the GDT exporter, which receives it before ExportReport writes the PDF itself.
    /// </summary>
    private string? PdfReportFilePath =>
        IntegrationSettings.CreatePdfReport
            ? Path.Combine(IntegrationSettings.ExportDirectory, IntegrationSettings.ReportFileName + FileExtensions.Pdf)
            : null;

    public bool Export(string target, IPatient patient, ISession session) =>
        ExportData(patient, session) && ExportReport(patient, session);

    public async Task<bool> ExportAsync(string target, IPatient patient, ISession session)
    {
        // Only the data step runs on the thread pool. The PDF step runs after the await, on the
        // awaiting context, and only when the data export succeeded.
        return await Task.Run(() => ExportData(patient, session)) && ExportReport(patient, session);
    }

    private bool ExportData(IPatient patient, ISession session)
    {
        // Results are combined with &= rather than &&, so the XML data file is still written when
        // the GDT export returned false. The overall result is false if either step failed.
        bool allSuccessful = true;
        string filePath;

        switch (IntegrationSettings.IntegrationType)
        {
        case IntegrationTypeEnum.None:
            // No integration configured counts as failure, so Export returns false and no report
            // is made.
            return false;

        case IntegrationTypeEnum.GdtFile:
            filePath = Path.Combine(IntegrationSettings.ExportDirectory, 
                IntegrationSettings.ExportFileName + FileExtensions.Gdt);

            allSuccessful &= new Integration.Gdt.GdtExporter(ExtraDataProvider, TestDataProvider, PdfReportFilePath)
                .Export(filePath, patient, session);

            // For GDT, an extra XML data file named by DataFileName is written only when
            // CreateXmlData is set.
            if (IntegrationSettings.CreateXmlData)
            {
                filePath = Path.Combine(IntegrationSettings.ExportDirectory, 
                    IntegrationSettings.DataFileName + FileExtensions.Xml);

                allSuccessful &= new Integration.Xml.XmlExporter(TestDataProvider)
                    .Export(filePath, patient, session);
            }

            break;

        case IntegrationTypeEnum.XmlFile:
            filePath = Path.Combine(IntegrationSettings.ExportDirectory, 
                IntegrationSettings.ExportFileName + FileExtensions.Xml);

            allSuccessful &= new Integration.Xml.XmlExporter(TestDataProvider)
                .Export(filePath, patient, session);

            break;

        // Enum values outside the three handled ones throw.
        default: throw new ArgumentOutOfRangeException();
        }

        return allSuccessful;
    }

    private bool ExportReport(IPatient patient, ISession session)
    {
        // Without a report this step succeeds, so Export's result then depends on the data step
        // alone.
        if (!IntegrationSettings.CreatePdfReport)
            return true;

        return new PdfExporter(PrintingServiceCreator)
            .Export(PdfReportFilePath!, patient, session);
    }
}
