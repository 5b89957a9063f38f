/*
 * Helpers for test data: joining serialized items into one byte array, copying device information
 * through reflection, serializing test data to a detached XML element and parsing calibration
 * standards leniently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class
{
    public static class Extensions
    {
        /// <summary>
        /// A separator follows each item's bytes, including the last, so two items of 3 and 2 bytes
        /// give 3 + 1 + 2 + 1 = 7 bytes. An empty collection gives an empty array.
        /// </summary>
        public static byte[] ToBytes(this IEnumerable<ITestData> testDataCollection, byte separator = 12)
        {
            IEnumerable<byte> bytes = Enumerable.Empty<byte>();

            foreach (var testData in testDataCollection)
            {
                bytes = bytes.Concat(testData.ToBytes()).Concat(new[] {separator});
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Copies all public properties by name, then gives the clone new VersionInformation and
        /// LicenseInformation objects so the two do not share them. A null part stays null.
        /// </summary>
        public static DeviceInformation Clone(this DeviceInformation deviceInformation)
        {
            var clone = new DeviceInformation();
            deviceInformation.CopyPropertiesTo(clone);

            var versionInformation = deviceInformation.VersionInformation;
            if (versionInformation != null)
            {
                clone.VersionInformation = new VersionInformation();
                versionInformation.CopyPropertiesTo(clone.VersionInformation);
            }

            var licenseInformation = deviceInformation.LicenseInformation;
            if (licenseInformation != null)
            {
                clone.LicenseInformation = new LicenseInformation();
                licenseInformation.CopyPropertiesTo(clone.LicenseInformation);
            }

            return clone;
        }

        /// <summary>
        /// Matches properties by name only, using the compile-time types T1 and T2; names without a
        /// writable match are skipped, and an incompatible property type makes SetValue throw.
        /// </summary>
        private static void CopyPropertiesTo<T1, T2>(this T1 source, T2 dest)
        {
            var sourceProps = typeof(T2).GetProperties().Where(x => x.CanWrite).ToList();
            foreach (var sourceProp in typeof(T1).GetProperties().Where(x => x.CanRead))
            {
                sourceProps.FirstOrDefault(x => x.Name == sourceProp.Name)?.SetValue(dest,
                    sourceProp.GetValue(source, null), null);
            }
        }

        public static XElement ToXElement(this ITestData testData, ILogger logger = null)
        {
            var xDoc = new XDocument();
            try
            {
                using (var xmlWriter = xDoc.CreateWriter())
                {
                    var serializer = new XmlSerializer(testData.GetType());
                    serializer.Serialize(xmlWriter, testData);
                }
            }
            catch (Exception exception)
            {
                logger?.LogError(typeof(Extensions),
                                 string.Format(Resource.LOGEXT_XML_SERIALIZE_FAIL, testData.GetType()),
                                 exception, Resource.RES_CLASS_FILE, Resource.LOGEXT_SERIALIZE_XML_LINE, 116);
                // Any serialization error is logged and returned as null, not rethrown.
                return null;
            }

            var testDataContent = xDoc.Root;
            if (testDataContent != null)
            {
                var xmlns = XNamespace.Get(Resource.XMLNS);
                // Each measurements element is tagged with the runtime class name of the
                // measurements object.
                foreach (var element in testDataContent.Elements(Resource.MEASUREMENTS_CONTENT))
                {
                    element.Add(new XAttribute(xmlns + Resource.TYPE,
                                               testData.Get<IMeasurements>().GetType().Name));
                }

                // Detaches the root from the temporary document, so the returned element has no
                // parent.
                testDataContent.Remove();
            }

            return testDataContent;
        }

        /// <summary>
        /// Parsing ignores case; null or unknown text gives None, while a numeric string parses to
        /// that value even when it is not a defined member.
        /// </summary>
        public static CalibrationStandard ToCalibrationStandard(this string value) =>
            Enum.TryParse<CalibrationStandard>(value, true, out var standard) ?
                standard : CalibrationStandard.None;
    }
}
