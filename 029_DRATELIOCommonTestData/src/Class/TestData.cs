/*
 * Generic container pairing one measurements object with device information and a name, serialized
 * as XML under the root element TestData. Queries about data and ear sides are passed on to the
 * measurements. ToBytes turns the whole object into UTF-8 XML bytes.
 */
namespace DRATELIO.Common.TestData.Class;

using Enums;
using Interface;
using Logging.Interface;
using System;
using System.Xml.Serialization;
using Device;
using XML;
using XML.Interface;

[XmlRoot(nameof(TestData))]
public class TestData<T> : ITestData where T : IMeasurements
{
#pragma warning disable CS1591

    internal TestData() { }

    #region Implementation of ITestData

    [XmlAttribute]
    public string MeasurementType
    {
        // Because of the empty setter, a value read during deserialization is dropped and the type
        // name is always derived from Measurements.
        get => Measurements?.GetType().Name;
        set { } // For Serializer compatibility
    }

    public DeviceInformation DeviceInformation { get; set; }

    public T Measurements { get; set; }

    public string Name { get; set; }

    [XmlIgnore]
    public DeviceEnum DeviceType => DeviceInformation?.Id ?? DeviceEnum.None;

    public bool HasData<TU>() where TU : IMeasurements => Measurements?.HasData<TU>() ?? false;

    public bool HasData<TU>(EarSide earSide) where TU : IMeasurements => Measurements?.HasData<TU>(earSide) ?? false;

    /// <summary>
    /// Returns default when measurements are absent or of another type, which the builders' casts
    /// then treat as a failure.
    /// </summary>
    public TU Get<TU>() where TU : IMeasurements => Measurements is TU measurements ? measurements : default;

    public byte[] ToBytes(ILogger logger = null)
    {
        string[] toRemove = { "http://www.w3.org/2001/XMLSchema-instance", "http://www.w3.org/2001/XMLSchema", "Thresholds" };
        string xmlString = new TestDataSerializer<TestData<T>>(logger, toRemove).TestDataToXmlString(this);
        // A null or empty serializer result gives an empty byte array rather than null.
        return string.IsNullOrEmpty(xmlString) ? Array.Empty<byte>() : System.Text.Encoding.UTF8.GetBytes(xmlString);
    }

    public void HandleUnsignedInformation()
    {
        // Without device information this does nothing.
        if (DeviceInformation != null) DeviceInformation.LicenseInformation = LicenseInformation.Null;
    }

    #endregion

#pragma warning restore CS1591
}
