/*
 * XML shape of the patient root element: names, birth date, patient id and an optional nested
 * session.
 */
using System;
using System.Xml.Serialization;

namespace DRATELIO.Integration.Xml.Structure
{
  [XmlRoot(Namespace = "", IsNullable = false, ElementName = "Patient")]
  [XmlType(AnonymousType = true)]
  [Serializable]
  public class XmlPatient
  {
    #region Properties

    public string LastName
    {
      get;
      set;
    }

    public string FirstName
    {
      get;
      set;
    }

    /// <summary>
    /// Serialized as an XML date, so only the date part is written.
    /// </summary>
    [XmlElement(DataType = "date")]
    public DateTime? DateOfBirth
    {
      get;
      set;
    }

    public string PatientId
    {
      get;
      set;
    }

    public XmlSession Session
    {
      get;
      set;
    }
    #endregion
  }
}
