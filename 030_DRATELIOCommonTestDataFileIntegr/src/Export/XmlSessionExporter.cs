/*
 * Writes a patient as a UTF-8 XML document. When a test-data provider was given, the document also
 * holds one session with its test results. Only four patient fields are exported, and an empty
 * value is left out rather than written as an empty element.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Export;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.FileIntegration.Models;
using DRATELIO.Common.TestData.Interface;

/// <summary>
/// XML session exporter.
/// </summary>
public class XmlSessionExporter : ISessionExporter
{
    /// <summary>
    /// Called once for each export. When null, the file holds patient data only.
    /// </summary>
    private readonly Func<IEnumerable<ITestData>>? m_testDataProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlSessionExporter"/> class.
    /// </summary>
    /// <param name="testDataProvider">The test data provider function.</param>
    public XmlSessionExporter(Func<IEnumerable<ITestData>>? testDataProvider)
    {
        m_testDataProvider = testDataProvider;
    }

    /// <inheritdoc />
    public bool Export(string target, IntegrationPatient patient, IntegrationSession session)
    {
        var doc = new XDocument(
            new XDeclaration("1.0", "utf-8", null),
            new XElement("Patient")
        );

        AddIfNotEmpty(doc.Root, "LastName", patient.LastName);
        AddIfNotEmpty(doc.Root, "FirstName", patient.FirstName);
        // Uses the same yyyy-MM-dd form that the XML importer reads.
        AddIfNotEmpty(doc.Root, "DateOfBirth", patient.DateOfBirth?.ToString("yyyy-MM-dd"));
        AddIfNotEmpty(doc.Root, "PatientId", patient.Id);

        if (m_testDataProvider != null)
        {
            // ScreenerName is always present and is empty when unknown. XAttribute formats
            // CreateDate in XML Schema date-time form rather than in the current culture.
            var sessionNode = new XElement(
                "Session",
                new XAttribute("ScreenerName", session.Screener ?? string.Empty),
                new XAttribute("CreateDate", session.Created)
            );

            AddIfNotEmpty(sessionNode, "Facility", session.Facility);
            // Enum values are written by name, so an Unspecified status still appears as
            // "Unspecified"; only a null status is left out.
            AddIfNotEmpty(sessionNode, "HospitalStatus", session.HospitalStatus?.ToString());
            AddIfNotEmpty(sessionNode, "ScreeningStage", session.ScreeningStage?.ToString());
            AddIfNotEmpty(sessionNode, "Notes", session.Notes);

            foreach (var testData in m_testDataProvider())
            {
                sessionNode.Add(testData.ToXElement());
            }

            doc.Root?.Add(sessionNode);
        }

        // Creates or overwrites the target. Errors from Save propagate, so true is the only value
        // ever returned.
        doc.Save(target);

        return true;
    }

    /// <inheritdoc />
    public Task<bool> ExportAsync(string target, IntegrationPatient patient, IntegrationSession session) =>
        Task.Run(() => Export(target, patient, session));

    private static void AddIfNotEmpty(XElement? xElement, string elementName, string? elementValue)
    {
        if (string.IsNullOrEmpty(elementValue))
        {
            return;
        }

        xElement?.Add(new XElement(elementName, elementValue));
    }
}
