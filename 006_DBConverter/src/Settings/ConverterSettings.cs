/*
 * The converter's settings file: the general settings and the conversion options, under an XML
 * root element named "Settings".
 */
using System.Xml.Serialization;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.SybeNo.Interface;

namespace DBConverter.Settings
{
    [XmlRoot("Settings")]
    public class ConverterSettings : IMigratable
    {
        public GeneralSettings GeneralSettings { get; set; }

        public ConversionSettings ConversionSettings { get; set; } = new ConversionSettings();

        public void Migrate()
        {
            GeneralSettings?.Migrate();
        }
    }
}
