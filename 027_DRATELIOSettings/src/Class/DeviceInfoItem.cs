/*
 * Defines the per-device record kept in the general settings, an obsolete serial number entry read
 * only for migration, and helpers on the device list. The helpers look up an item by device type
 * and expect at most one item per type.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.Enums;

namespace DRATELIO.Settings.Class
{
  using System;
  using System.Xml.Serialization;

  public class DeviceInfoItem
  {
    public DeviceInfoItem()
    {
    }

    public DeviceInfoItem(DeviceEnum type, string serialNumber, bool wasLinked)
    {
      Type = type;
      SerialNumber = serialNumber;
      WasLinked = wasLinked;
    }

    [XmlAttribute]
    public DeviceEnum Type { get; set; }

    [XmlAttribute]
    public string SerialNumber { get; set; }

    [XmlAttribute]
    public bool WasLinked { get; set; }
  }

  [Obsolete("Use for immediate settings migration only!")]
  public class DeviceSerialNumber
  {
    public DeviceSerialNumber()
    {
    }

    public DeviceSerialNumber(DeviceEnum device, string value)
    {
      Device = device;
      Value = value;
    }

    [XmlAttribute]
    public DeviceEnum Device { get; set; }

    [XmlText]
    public string Value { get; set; }
  }

  public static class ExtensionMethods
  {
    /// <summary>
    /// Single throws when no item or more than one item has this type, so setting a serial number
    /// for a missing device is an error.
    /// </summary>
    public static void SetSerialNumber(this List<DeviceInfoItem> deviceInfoItems, DeviceEnum device, string serialNumber)
      => deviceInfoItems.Single( s => device == s.Type ).SerialNumber = serialNumber;


    /// <summary>
    /// Returns null when the device has no item, but still throws when the type appears more than
    /// once.
    /// </summary>
    public static string GetSerialNumber(this List<DeviceInfoItem> deviceInfoItems, DeviceEnum device)
      => deviceInfoItems.SingleOrDefault( s => device == s.Type )?.SerialNumber;


    public static void MarkAsLinked(this List<DeviceInfoItem> deviceInfoItems, DeviceEnum device)
      => deviceInfoItems.Single( d => d.Type == device ).WasLinked = true;


    /// <summary>
    /// Alias members such as GDT21 share a value with Gdt and take the same branch; Other has no
    /// extension and throws.
    /// </summary>
    public static string ToFileExtension(this IntegrationTypeEnum integrationType)
    {
      switch (integrationType)
      {
        case IntegrationTypeEnum.None: return string.Empty;
        case IntegrationTypeEnum.Gdt: return FileExtensions.Gdt;
        case IntegrationTypeEnum.Xml: return FileExtensions.Xml;
        default: throw new ArgumentOutOfRangeException( nameof(integrationType), integrationType, null );
      }
    }
  }
}
