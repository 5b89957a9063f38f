/*
 * Copies the child elements of an XML patient element onto a patient. Most elements map to the
 * property of the same name, while PatientId fills SocialSecurityNumber, AlternateId fills
 * PatientNo, Municipality fills Municipal and Telephone fills Phone.
 */
using System;
using System.Xml.Linq;
using SELDAVEX.Common.DatabaseInterface;
using System.Globalization;

namespace DRATELIO.Integration.Xml
{
  public static class ExtensionMethods
  {
    #region Methods

    /// <summary>
    /// Each string field is overwritten. A missing element, or a null xElement, sets it to null.
    /// </summary>
    public static void UpdateFromXElement(this IPatient patient, XElement xElement)
    {
      patient.LastName = xElement?.Element("LastName")?.Value;
      patient.FirstName = xElement?.Element("FirstName")?.Value;
      // BirthDate changes only for an exact yyyy-MM-dd value such as "1975-04-30". Any other text
      // keeps the previous date.
      if (DateTime.TryParseExact(xElement?.Element("DateOfBirth")?.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birthDate))
        patient.BirthDate = birthDate;
      patient.SocialSecurityNumber = xElement?.Element("PatientId")?.Value;
      patient.PatientNo = xElement?.Element("AlternateId")?.Value;
      // The text is title-cased before parsing. Gender changes only when Enum.TryParse accepts the
      // result, and otherwise keeps its old value.
      if (Enum.TryParse(
        System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(
          xElement?.Element("Gender")?.Value ?? string.Empty),
        out Gender gender))
      {
        patient.Gender = gender;
      }

      patient.Insurer = xElement?.Element("Insurer")?.Value;
      patient.InsuranceNumber = xElement?.Element("InsuranceNumber")?.Value;
      patient.ReferredBy = xElement?.Element("ReferredBy")?.Value;
      patient.Physician = xElement?.Element("Physician")?.Value;
      patient.Occupation = xElement?.Element("Occupation")?.Value;
      patient.BillingNumber = xElement?.Element("BillingNumber")?.Value;
      patient.Address = xElement?.Element("Address")?.Value;
      patient.Address2 = xElement?.Element("Address2")?.Value;
      patient.ZipCode = xElement?.Element("ZipCode")?.Value;
      patient.City = xElement?.Element("City")?.Value;
      patient.State = xElement?.Element("State")?.Value;
      patient.Municipal = xElement?.Element("Municipality")?.Value;
      patient.Phone = xElement?.Element("Telephone")?.Value;
      patient.Mobile = xElement?.Element("Mobile")?.Value;
      patient.Email = xElement?.Element("Email")?.Value;
      patient.Fax = xElement?.Element("Fax")?.Value;
    }

    #endregion
  }
}
