/*
 * Reads one patient record from XML, given either as a file path or as a string, into an
 * IntegrationPatient. Both entry points parse with the same reader settings and pass the root
 * element to Import. Import copies child element texts by name, then parses birth date and sex. A
 * missing element leaves its property null or unset rather than failing.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Import;

using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Models;

/// <summary>
/// XML patient importer.
/// </summary>
public class XmlPatientImporter : IPatientImporter<IntegrationPatient>
{
    /// <summary>
    /// Both entry points use these settings: DTDs are skipped rather than processed, and with no
    /// resolver no external resources are fetched while reading.
    /// </summary>
    private static readonly XmlReaderSettings ReaderSettings = new()
    {
        DtdProcessing = DtdProcessing.Ignore,
        XmlResolver = null
    };

    /// <inheritdoc />
    public IntegrationPatient ImportFromFile(string importFilePath)
    {
        using var reader = XmlReader.Create(importFilePath, ReaderSettings);
        return Import(XDocument.Load(reader, LoadOptions.SetBaseUri).Root);
    }

    /// <inheritdoc />
    public IntegrationPatient ImportFromContent(string importFileContent)
    {
        using var reader = XmlReader.Create(new StringReader(importFileContent), ReaderSettings);
        return Import(XDocument.Load(reader, LoadOptions.SetBaseUri).Root);
    }

    /// <summary>
    /// A null root yields a patient with every field unset. The Phone property is read from an
    /// element named Telephone.
    /// </summary>
    private IntegrationPatient Import(XElement? xElement)
    {
        var patient = new IntegrationPatient
        {
            Id = xElement?.Element("PatientId")?.Value,
            LastName = xElement?.Element("LastName")?.Value,
            FirstName = xElement?.Element("FirstName")?.Value,
            AlternateId = xElement?.Element("AlternateId")?.Value,
            Insurer = xElement?.Element("Insurer")?.Value,
            InsuranceNumber = xElement?.Element("InsuranceNumber")?.Value,
            ReferredBy = xElement?.Element("ReferredBy")?.Value,
            Physician = xElement?.Element("Physician")?.Value,
            Occupation = xElement?.Element("Occupation")?.Value,
            BillingNumber = xElement?.Element("BillingNumber")?.Value,
            Address = xElement?.Element("Address")?.Value,
            Address2 = xElement?.Element("Address2")?.Value,
            ZipCode = xElement?.Element("ZipCode")?.Value,
            City = xElement?.Element("City")?.Value,
            State = xElement?.Element("State")?.Value,
            Municipality = xElement?.Element("Municipality")?.Value,
            Phone = xElement?.Element("Telephone")?.Value,
            Mobile = xElement?.Element("Mobile")?.Value,
            Email = xElement?.Element("Email")?.Value,
            Fax = xElement?.Element("Fax")?.Value
        };

        // Only the exact form yyyy-MM-dd is accepted, for example 1980-03-15; any other form, or
        // no element, leaves DateOfBirth unset.
        if (DateTime.TryParseExact(xElement?.Element("DateOfBirth")?.Value, "yyyy-MM-dd",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateOfBirth))
        {
            patient.DateOfBirth = dateOfBirth;
        }

        // Title-casing lets "male" match Male, but ToTitleCase leaves all-uppercase words as they
        // are, so "MALE" stays unchanged and the case-sensitive parse fails. A numeric string such
        // as "2" also parses. When parsing fails, Sex keeps its default.
        if (Enum.TryParse(
                CultureInfo.InvariantCulture.TextInfo.ToTitleCase(xElement?.Element("Gender")?.Value ?? string.Empty),
                out IntegrationSex sex))
        {
            patient.Sex = sex;
        }

        return patient;
    }
}
