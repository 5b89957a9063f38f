using System;

namespace DRATELIO.DataManagement.Enums
{
  [Flags]
  public enum MeasurementCategory
  {
    None = 0,
    Impedance = 1,
    Audiometry = 2,
    DpOae = 4,
    TeOae = 8,
    Oae = DpOae | TeOae,
    Abr = 16,
    DRATELIO = 255,
  }
}
