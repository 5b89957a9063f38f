/*
 * Writes a patient, and optionally the session with its test data, as an XML document using the
 * same element names the XML import reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Integration.Xml
{
  public class XmlExporter : ISessionExporter<string>
  {
    #region Constructors

    public XmlExporter(Func<IEnumerable<ITestData>> testDataProvider = null)
    {
      this.TestDataProvider = testDataProvider;
    }

    #endregion

    #region Properties

    private Func<IEnumerable<ITestData>> TestDataProvider { get; }

    #endregion

    #region Methods

    public bool Export(string target, IPatient patient, ISession session)
    {
      XDocument xDocument =
        new XDocument(
          new XDeclaration("1.0", "utf-8", null),
          new XElement("Patient"));
      // Empty patient fields are omitted rather than written as empty elements.
      if (!string.IsNullOrEmpty(patient.LastName))
        xDocument.Root?.Add(new XElement("LastName", patient.LastName));
      if (!string.IsNullOrEmpty(patient.FirstName))
        xDocument.Root?.Add(new XElement("FirstName", patient.FirstName));
      // A default BirthDate is treated as unknown and left out. Known dates use yyyy-MM-dd with
      // the invariant culture.
      if (default != patient.BirthDate)
        xDocument.Root?.Add(new XElement("DateOfBirth", patient.BirthDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
      // PatientId comes from SocialSecurityNumber and falls back to PatientNo, so at most one
      // PatientId element is written.
      if (!string.IsNullOrEmpty(patient.SocialSecurityNumber))
        xDocument.Root?.Add(new XElement("PatientId", patient.SocialSecurityNumber));
      else if (!string.IsNullOrEmpty(patient.PatientNo))
        xDocument.Root?.Add(new XElement("PatientId", patient.PatientNo));
      // The Session element is written only when a test data provider was given. A null
      // ScreenerName is written as an empty attribute.
      if (this.TestDataProvider != null)
      {
        XElement sessionElement =
          new XElement(
            "Session",
            new XAttribute(nameof(ISession.ScreenerName), session.ScreenerName ?? string.Empty),
            new XAttribute(nameof(ISession.CreateDate), session.CreateDate));
        foreach (ITestData testData in this.TestDataProvider())
          sessionElement.Add(testData.ToXElement());
        xDocument.Root?.Add(sessionElement);
      }
      // Returns true whenever Save completes. Errors from Save propagate to the caller.
      xDocument.Save(target);
      return true;
    }

    public Task<bool> ExportAsync(string target, IPatient patient, ISession session) => Task.Run(() => this.Export(target, patient, session));

    #endregion
  }
}
