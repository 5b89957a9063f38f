/*
 * XML shape of a session: repeated test data elements plus screener and creation time as
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace DRATELIO.Integration.Xml.Structure
{
  [XmlType(AnonymousType = true)]
  [Serializable]
  public class XmlSession
  {
    #region Properties

    /// <summary>
    /// Each array entry becomes its own TestData element directly under the session, with no
    /// wrapper element.
    /// </summary>
    [XmlElement("TestData")]
    public XmlTestData[] TestData
    {
      get;
      set;
    }

    [XmlAttribute]
    public string ScreenerName
    {
      get;
      set;
    }

    [XmlAttribute]
    public DateTime CreateDate
    {
      get;
      set;
    }
    #endregion
  }
}
