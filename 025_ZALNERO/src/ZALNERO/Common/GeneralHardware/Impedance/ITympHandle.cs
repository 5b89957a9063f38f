namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// Event fireing after send raw data
  /// </summary>
  /// <param name="bytes"></param>
  public delegate void OnGettingRawData(int bytes);
}
