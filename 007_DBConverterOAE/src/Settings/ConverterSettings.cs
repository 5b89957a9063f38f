/*
 * Groups the general and conversion settings under an XML root element named "Settings" for XML
 * serialization.
 */
using DRATELIO.Settings.AllUsers.Categories;
using System.Xml.Serialization;

namespace DBConverterOAE.Settings
{
    [XmlRoot("Settings")]
    public class ConverterSettings
    {
        public GeneralSettings GeneralSettings { get; set; }

        public ConversionSettings ConversionSettings { get; set; } = new ConversionSettings();
    }
}
