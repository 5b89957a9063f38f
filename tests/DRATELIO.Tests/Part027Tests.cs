/*
 * Checks how GeneralSettings migrates a legacy XML file and how integration types map to file
 * extensions. The legacy file is deserialized, Migrate is run, and the resulting device list is
 * checked. The checks cover its order, that no device appears twice, the serial numbers moved in
 * from the old list and the linked flags, including one set later with MarkAsLinked.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Class;
using DRATELIO.Settings.Enums;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part027Tests
    {
        /// <summary>
        /// The legacy file lists one device (MA28, blank serial, linked), names EroScan as the
        /// current device, and keeps serial numbers in a separate list keyed by device name.
        /// </summary>
        private const string LegacyGeneralSettings =
            "<GeneralSettings>" +
            "<DeviceInfoItems><DeviceInfoItem Type=\"MA28\" SerialNumber=\"\" WasLinked=\"true\" /></DeviceInfoItems>" +
            "<CurrentDevice>EroScan</CurrentDevice>" +
            "<SerialNumbers><SerialNumber Device=\"MA28\">28-001</SerialNumber><SerialNumber Device=\"ER36\">ER-7</SerialNumber></SerialNumbers>" +
            "</GeneralSettings>";

        [Fact]
        public void Migrate_AddsEveryDeviceOnce_PutsTheCurrentDeviceFirst_AndMovesLegacySerialNumbers()
        {
            var settings = (GeneralSettings)new XmlSerializer(typeof(GeneralSettings)).Deserialize(new StringReader(LegacyGeneralSettings));

            settings.Migrate();

            var items = settings.DeviceInfoItems;
            // The current device (EroScan) must come first after migration, even though it was not
            // in the old device list.
            Assert.Equal(DeviceEnum.EroScan, items[0].Type);
            Assert.Equal(items.Count, items.Select(i => i.Type).Distinct().Count());
            Assert.Contains(items, i => i.Type == DeviceEnum.MA42);
            Assert.DoesNotContain(items, i => i.Type == DeviceEnum.None || i.Type == DeviceEnum.Any);
            // The serial stored under the key ER36 ends up on the EroScan item.
            Assert.Equal("ER-7", items.GetSerialNumber(DeviceEnum.EroScan));
            Assert.Equal("28-001", items.GetSerialNumber(DeviceEnum.MA28));
            Assert.True(items.Single(i => i.Type == DeviceEnum.MA28).WasLinked);
            // Once the serials are moved into the items, the old SerialNumbers list is set to
            // null.
            Assert.Null(settings.SerialNumbers);

            items.MarkAsLinked(DeviceEnum.MA42);
            Assert.True(items.Single(i => i.Type == DeviceEnum.MA42).WasLinked);
        }

        [Fact]
        public void IntegrationTypeGivesTheFileExtension()
        {
            Assert.Equal(".gdt", IntegrationTypeEnum.Gdt.ToFileExtension());
            Assert.Equal(".xml", IntegrationTypeEnum.Xml.ToFileExtension());
            Assert.Equal(string.Empty, IntegrationTypeEnum.None.ToFileExtension());
            // Other has no extension: it throws ArgumentOutOfRangeException, whereas None gives an
            // empty string.
            Assert.Throws<ArgumentOutOfRangeException>(() => IntegrationTypeEnum.Other.ToFileExtension());
        }
    }
}
