/*
 * Two-call contract: Save with no arguments, and a flag that switches PC-controlled mode.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// a wrapper for use by FactoryManager to replace the SaveDisplay class that is in ZALNERO.Connectors.ImpedanceConnector.Calibration
  /// </summary>
  public interface ISaveDisplay
  {
    void Save();
    void SetPcControledMode(bool pcControled);
  }
}
