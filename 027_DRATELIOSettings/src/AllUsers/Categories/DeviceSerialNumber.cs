/*
 * Pairs a device type with its serial text; XmlSerializer writes the device as an attribute and
 * the serial as element text.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Settings.AllUsers.Categories
{
    public class DeviceSerialNumber
    {
        /// <summary>
        /// XmlSerializer requires this parameterless constructor when loading.
        /// </summary>
        public DeviceSerialNumber()
        {
        }

        public DeviceSerialNumber(DeviceEnum device, string value)
        {
            this.Device = device;
            this.Value = value;
        }

        [XmlAttribute]
        public DeviceEnum Device { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
