/*
 * Bit flags for measurement types, combinable with |. Members after Sdpoae are aliases that reuse
 * earlier values.
 */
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
    /// <summary>
    /// 255 sets all eight bits from 1 through 128, so it contains every other category.
    /// </summary>
    DRATELIO = 255,
    Report = 32,
    Rfp = 64,
    Sdpoae = 128,

    Unknown = None,
    Undefined = None,
    Audio = Audiometry,
    Audiometer = Audiometry,
    Tympanometer = Impedance,
    Tympanomerty = Impedance,
    DPOAE = DpOae,
    Dpoae = DpOae,
    TOAE = TeOae,
    Tep = TeOae,
    OAE = Oae,
    Multiple = DRATELIO,
  }
}
