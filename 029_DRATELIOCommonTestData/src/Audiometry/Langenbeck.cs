/*
 * Tone audiometry record whose constructor fixes HL measurement, no condition, manual threshold
 * finding and no bone line style.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Langenbeck : Tone
  {
    public Langenbeck()
    {
      MeasurementType = SubMeasurementTypesEnum.HL;
      Condition       = null;

      ThresholdMethod = ThresholdMethodEnum.Manual;
      BoneLineStyle   = BCLineStyleEnum.None;
    }
  }
}
