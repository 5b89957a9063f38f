/*
 * What the application has learnt about one device type from the device itself: its name, how it
 * shows audiograms and tympanograms, and which features it supports. Cache writes the properties to
 * a file per device type in the user's application-data folder, so a device object created later,
 * also in a later run, starts from what the device last reported; ClearCache deletes that file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Class
{
    /// <summary>
    /// XmlSerializer reads and writes only the public read/write properties, so any property that
    /// should survive in the cache file needs a public getter and setter.
    /// </summary>
    public class DeviceProperties : IDeviceProperties
    {
        /// <summary>
        /// Built once for the type and shared by CreateFromCache and Cache, so every read and write
        /// uses the same XML shape.
        /// </summary>
        private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(DeviceProperties));

        public DeviceEnum DeviceType { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// CreateDefault leaves all the nullable properties null; only IsBcAndMaskingSupported,
        /// which is not nullable, starts as false instead.
        /// </summary>
        public AudiogramSymbolSetEnum? AudiogramSymbolSet { get; set; }
        public DisplayTypeEnum? DisplayType { get; set; }
        public bool? EarSideIsInterchanged { get; set; }
        public bool? TympanometryIsUncompensated { get; set; }
        public bool? IsSettingsTransferSupported { get; set; }
        public bool IsBcAndMaskingSupported { get; set; }
        public bool? IsSoundFieldSpeakerCalibrated { get; set; }
        public bool? SupportsOtherSubMeasurementTypes { get; set; }
        public bool? IsBinauralSupported { get; set; }

        /// <summary>
        /// The file is named after the enum member, so DeviceEnum.ER36 gives "ER36.xml" in a
        /// DeviceProperties folder under the application-data directory.
        /// </summary>
        private static string GetCacheFile(DeviceEnum deviceType) => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DirectoryNames.Dratelio, "DeviceProperties", $"{deviceType}.xml");

        /// <summary>
        /// Only the type and the display name are set, so a device object starts with no reported
        /// features until it learns them.
        /// </summary>
        public static DeviceProperties CreateDefault(DeviceEnum deviceType) => new DeviceProperties
        {
            DeviceType = deviceType,
            Name = deviceType.DisplayName(),
        };

        public static DeviceProperties CreateFromCache(DeviceEnum deviceType)
        {
            // When the file is missing or cannot be read, the method falls through to the
            // defaults, but only a read failure is logged.
            var file = GetCacheFile(deviceType);
            try
            {
                if (File.Exists(file))
                {
                    using (var stream = File.OpenRead(file))
                    {
                        var properties = (DeviceProperties)m_serializer.Deserialize(stream);
                        // The requested type overwrites whatever type the file holds, so the
                        // returned object always caches back to the same file.
                        properties.DeviceType = deviceType;
                        return properties;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Warning, typeof(DeviceProperties), $"Cached properties of device '{deviceType}' are unreadable", ex);
            }

            return CreateDefault(deviceType);
        }

        public void Cache()
        {
            var file = GetCacheFile(DeviceType);
            try
            {
                // Creates the folder on the first write and does nothing when it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // File.Create overwrites an existing file, so the file only ever holds the latest
                // properties.
                using (var stream = File.Create(file))
                {
                    m_serializer.Serialize(stream, this);
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged, so the in-memory properties stay in use and the next
                // run starts from the older file or from the defaults.
                MessageLogger.Log(LogLevel.Warning, GetType(), $"Failed to cache the properties of device '{DeviceType}'", ex);
            }
        }

        public void ClearCache()
        {
            try
            {
                // After this, CreateFromCache for the same type returns the defaults from
                // CreateDefault.
                File.Delete(GetCacheFile(DeviceType));
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Warning, GetType(), $"Failed to clear the cached properties of device '{DeviceType}'", ex);
            }
        }
    }
}
