/*
 * Writes a test session as a GDT file through GdtFileBuilder. The constructor fixes the GDT
 * version, the encoding and the sender details. Each Export builds a fresh builder and adds
 * patient data, session fields, an optional PDF reference and then the caller's own test data,
 * before saving to the target.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Export;

using System;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Extensions;
using DRATELIO.Common.TestData.FileIntegration.Models;

/// <summary>
/// GDT session exporter.
/// </summary>
public class GdtSessionExporter : ISessionExporter
{
    private readonly Version m_gdtVersion;
    private readonly string m_gdtFormat;
    private readonly string m_shortCompanyName;
    private readonly string m_productName;
    private readonly string m_softwareVersion;
    private readonly string m_procedureId;
    private readonly string? m_pdfReportFilePath;
    private readonly Action<GdtFileBuilder>? m_addTestDataCallback;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdtSessionExporter"/> class.
    /// </summary>
    /// <param name="gdtVersion">
    /// The gdt version.<br/>
    /// Defaults to version 2.1.
    /// </param>
    /// <param name="gdtFormat">The gdt file format.</param>
    /// <param name="shortCompanyName">Short name of the sending company.</param>
    /// <param name="productName">Name of the sending product.</param>
    /// <param name="softwareVersion">Version of the sending software.</param>
    /// <param name="procedureId">Test procedure id.</param>
    /// <param name="pdfReportFilePath">The path to the pdf file path.</param>
    /// <param name="addTestDataCallback">The optional function to append test data to the file builder.</param>
    public GdtSessionExporter(
        Version? gdtVersion,
        string? gdtFormat,
        string shortCompanyName,
        string productName,
        string softwareVersion,
        string procedureId,
        string? pdfReportFilePath,
        Action<GdtFileBuilder>? addTestDataCallback)
    {
        // Without a version the file follows GDT 2.1. The encoding defaults to the CP437 member
        // written as its decimal number, "2".
        m_gdtVersion = gdtVersion ?? GdtAttributeExtensions.Version21;
        m_gdtFormat = gdtFormat ?? GdtFileFormatEnum.CP437.ToString("d");
        m_shortCompanyName = shortCompanyName;
        m_productName = productName;
        m_softwareVersion = softwareVersion;
        m_procedureId = procedureId;
        m_pdfReportFilePath = pdfReportFilePath;
        m_addTestDataCallback = addTestDataCallback;
    }

    /// <inheritdoc />
    public bool Export(string target, IntegrationPatient patient, IntegrationSession session)
    {
        // The builder is disposed when Export returns, including when a step throws.
        using var gdtFileBuilder = new GdtFileBuilder(m_gdtVersion, m_gdtFormat, m_shortCompanyName, m_productName,
            m_softwareVersion);

        gdtFileBuilder.AddOrSetPatientData(patient);
        gdtFileBuilder.AddOrSetData("ProcedureId", m_procedureId, writeIfDataIsNull: false);

        // The date is passed as a DateTime, so the builder decides its text form.
        gdtFileBuilder.AddOrSetData("DateOfSession", session.Created);
        // The time is written as HHmmss, so a session created at 14:05:09 gives "140509".
        gdtFileBuilder.AddOrSetData("TimeOfSession", $"{session.Created:HHmmss}", writeIfDataIsNull: false);
        gdtFileBuilder.AddOrSetData("Examiner", session.Screener, writeIfDataIsNull: false);

        var notes = session.Notes;

        gdtFileBuilder.AddOrSetData("Comment", notes, writeIfDataIsNull: false);

        // The PDF reference is added only when a non-empty path was given to the constructor.
        if (!string.IsNullOrEmpty(m_pdfReportFilePath))
        {
            gdtFileBuilder.AddOrSetPdfReportInfo(m_pdfReportFilePath);
        }

        // The callback runs after all standard fields are set and just before saving, so it works
        // on a builder that already holds them.
        m_addTestDataCallback?.Invoke(gdtFileBuilder);

        // The result is whatever the builder's Save reports.
        return gdtFileBuilder.Save(target);
    }

    /// <inheritdoc />
    public Task<bool> ExportAsync(string target, IntegrationPatient patient, IntegrationSession session) =>
        Task.Run(() => Export(target, patient, session));
}
