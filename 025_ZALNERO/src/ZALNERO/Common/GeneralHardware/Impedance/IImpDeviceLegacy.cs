/*
 * IImpLegacyMeasurement is marked Obsolete, so any use of it is flagged with a build warning. It
 * exposes an IImpDeviceSync that synchronizes, holds a session XmlDocument, and reports byte
 * counts through OnGettingRawData.
 */
using System;
using System.Xml;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  #region Episode permission to handle the impedance connectors

  /// <summary>
  /// Interface for getting parameters / json to connector 
  /// </summary>
  [Obsolete("You shall not use this - to complex and to much time to write the EpisodePermision")]
  public interface IImpLegacyMeasurement
  {
    IImpDeviceSync DeviceSync { get; }
  }

  /// <summary>
  /// Interface for getting json to connector 
  /// </summary>
  public interface IImpDeviceSync
  {
    event OnGettingRawData OnGettingRawData;

    void Synchronize();
    XmlDocument SessionDocument { get; set; }
  }

  #endregion Episode permission to handle the impedance connectors
}
