/*
 * QuickSin record shown as a table, with undefined measurement type and masking signal, a level,
 * an SNR loss and a signal type.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class QuickSin : AudiometryBase
  {
    public QuickSin()
    {
      DisplayType      = DisplayTypeEnum.Table;
      MeasurementType  = SubMeasurementTypesEnum.Undefined;
      SignalTypeMasking = InputTypesEnum.Undefined;
    }   
    public int            Level { get; set; }
    /// <summary>
    /// Always HL; the property has no setter, so the unit cannot change.
    /// </summary>
    public LevelUnit LevelUnit => LevelUnit.HL;
    public double         SnrLoss         { get; set; }
    public InputTypesEnum SignalType      { get; set; }

    public string TestGroupName { get; set; }
  }
}
