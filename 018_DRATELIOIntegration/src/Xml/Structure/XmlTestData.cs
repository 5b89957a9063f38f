/*
 * XML shape of one test data entry: device information, measurements, a name, and the measurement
 * type as an attribute.
 */
using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Device;
using XmlMeasurements = DRATELIO.Common.TestData.XML.Structure.Measurements;

namespace DRATELIO.Integration.Xml.Structure
{
  [XmlType(AnonymousType = true)]
  [Serializable]
  public class XmlTestData
  {
    #region Properties

    public DeviceInformation DeviceInformation
    {
      get;
      set;
    }

    public XmlMeasurements Measurements
    {
      get;
      set;
    }

    public string Name
    {
      get;
      set;
    }

    /// <summary>
    /// Written as an attribute of the TestData element, not as a child element.
    /// </summary>
    [XmlAttribute]
    public string MeasurementType
    {
      get;
      set;
    }
    #endregion
  }
}
