/*
 * Holds settings shared by all users: language, view mode, audiogram symbols, usage statistics and
 * the devices with their serial numbers. DeviceInfoItems is the saved list, and its order gives
 * DeviceOrder. After loading, Migrate adds any device types the file lacks. It then moves the
 * legacy CurrentDevice item to the front, and copies the legacy SerialNumbers array into the items
 * before clearing it.
 */
using System.Xml.Serialization;

namespace DRATELIO.Settings.AllUsers.Categories
{
  using Class;
  using Enums;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using Common.TestData.Enums;
  using DRATELIO.SybeNo.Class;
  using DRATELIO.SybeNo.Interface;
  using DRATELIO.TranslationLib;

  public class GeneralSettings : IMigratable
  {
    private AudiogramSymbolSetEnum m_audiogramSymbolSet = AudiogramSymbolSetEnum.International;

    public GeneralSettings()
    {
      DeviceInfoItems = new List<DeviceInfoItem>();
    }

    public GeneralSettings(GeneralSettings generalSettings)
    {
      GenericExtensions.CopyPropertiesTo( generalSettings, this );
      // The new list means adding or reordering leaves the source alone. It still holds the same
      // DeviceInfoItem objects, so changing an item shows in both.
      DeviceInfoItems = new List<DeviceInfoItem>( generalSettings.DeviceInfoItems );
    }


    public IEnumerable<DeviceEnum> DeviceOrder => DeviceInfoItems.Select( d => d.Type );


    public LanguageEnum Language { get; set; } = LanguageEnum.English;


    [XmlArrayItem( "DeviceInfoItem" )]
    public List<DeviceInfoItem> DeviceInfoItems { get; set; }

    /// <summary>
    /// Each distinct device value except NotSupported, Message, Any and zero, with an empty serial
    /// number and not linked. Distinct drops aliases that share a value.
    /// </summary>
    internal IEnumerable<DeviceInfoItem> DefaultDeviceInfoItems { get; } =
      (from d in
        from d in Enum.GetValues<DeviceEnum>().Distinct()
        where DeviceEnum.NotSupported != d && DeviceEnum.Message != d && DeviceEnum.Any != d && 0 != (uint)d
        select d
      select new DeviceInfoItem( d, string.Empty, false )).ToList();


    public DeviceEnum? CurrentDevice { get; set; }

    public bool EarSideIsInterchanged { get; set; } = false;


    public AudiogramSymbolSetEnum AudiogramSymbolSet
    {
      get => m_audiogramSymbolSet;
      set
      {
        m_audiogramSymbolSet = value;
        // Legacy MB and DIN values are stored as International instead.
        if (m_audiogramSymbolSet == AudiogramSymbolSetEnum.MB || m_audiogramSymbolSet == AudiogramSymbolSetEnum.DIN)
        {
          // convert any legacy setting
          m_audiogramSymbolSet = AudiogramSymbolSetEnum.International;
        }
      }
    }

    /// <summary>
    /// XmlSerializer consults this method, so CurrentDevice is read from older files but never
    /// written back.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public bool ShouldSerializeCurrentDevice()
    {
      return false; // NEVER write current device to xml
    }

    /// <summary>
    /// Order matters: missing items are added first so the current device and the legacy serial
    /// numbers find an item to act on.
    /// </summary>
    public void Migrate()
    {
      // add all missing device info items
      foreach (var item in DefaultDeviceInfoItems.Where( item => DeviceInfoItems.All( d => d.Type != item.Type ) ))
      {
        DeviceInfoItems.Add( item );
      }

      // move current device to beginning
      MigrateCurrentDevice();

      MigrateSerialNumbers();
    }

    [XmlArray( IsNullable = true ), XmlArrayItem( "SerialNumber" )]
    public DeviceSerialNumber[] SerialNumbers { get; set; }

    public ViewModeEnum ViewMode { get; set; } = ViewModeEnum.Abreast;

    private void MigrateCurrentDevice()
    {
      if (!CurrentDevice.HasValue)
      {
        return;
      }

      var currentDevice = DeviceInfoItems.FirstOrDefault( d => d.Type == CurrentDevice );
      if (currentDevice != null)
      {
        DeviceInfoItems.Remove( currentDevice );
        DeviceInfoItems.Insert( 0, currentDevice );
      }
    }

    private void MigrateSerialNumbers()
    {
      if (SerialNumbers == null)
      {
        return; // nothing to migrate
      }

      // Blank values are skipped so they cannot wipe a serial number, and devices without an item
      // are ignored.
      foreach (var dsn in SerialNumbers.Where( s => !string.IsNullOrWhiteSpace( s.Value ) ))
      {
        var deviceInfo = DeviceInfoItems.FirstOrDefault( d => d.Type == dsn.Device );
        if (deviceInfo != null)
        {
          deviceInfo.SerialNumber = dsn.Value;
        }
      }

      // Cleared so a second Migrate has nothing left to apply.
      SerialNumbers = null;
    }

    public bool AllowUsageStatistics { get; set; } = true;

    /// <summary>
    /// Determines if a broadcast to Anyway should happen after a patient has been serialized or deserialized.
    /// </summary>
    public bool UpdateSourceAfterDownload { get; set; } = true;
  }
}
