/*
 * Wraps one typed measurement set with its device information and a name, and serializes the whole
 * object to UTF-8 XML bytes under the TestData root. The type parameter fixes which measurement
 * kind the wrapper holds. HasData passes its query on to the measurement set.
 */
using System.Text;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.XML;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.Data.TestDataLib.Class
{
    [XmlRoot("TestData")]
    public class TestData<T> : ITestData where T : IMeasurements
    {
        internal TestData()
        {
            
        }
        
        /// <summary>
        /// The reader gets the runtime type name of Measurements, or null when no measurements are
        /// set. The setter discards its value and exists only so the member can be written to XML.
        /// </summary>
        [XmlAttribute]
        public string MeasurementType
        {
            get => Measurements?.GetType().Name;
            set => _ = value; // for the xml deserializer
        }
        
        public DeviceInformation DeviceInformation { get; set; }
        
        public T Measurements { get; set; }

        public string Name { get; set; }

        [XmlIgnore]
        public DeviceEnum DeviceType => DeviceInformation?.Id ?? DeviceEnum.None;

        public bool HasData<U>() where U : IMeasurements
        {
            // A missing measurement set gives false instead of throwing.
            return Measurements?.HasData<U>() == true;
        }

        public bool HasData<U>(EarSide earSide) where U : IMeasurements
        {
            return Measurements?.HasData<U>(earSide) == true;
        }

        public U Get<U>() where U : IMeasurements => Measurements is U measurements ? measurements : default;

        public byte[] ToBytes(ILogger logger = null)
        {
            var serializer = new TestDataSerializer<TestData<T>>(logger);
            var xmlString = serializer.TestDataToXmlString(this);
            // An empty or null XML string gives an empty array; otherwise the string is encoded as
            // UTF-8.
            return string.IsNullOrEmpty(xmlString) ? new byte[0] : Encoding.UTF8.GetBytes(xmlString);
        }
    }
}
