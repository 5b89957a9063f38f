/*
 * Audiometry record shown on one audiogram for both ears, holding one frequency with its paired
 * right and left intensities.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Ablb : AudiometryBase
  {
    public Ablb()
    {
      DisplayType = DisplayTypeEnum.OneAudiogram;
      EarSide     = EarSide.Both;
    }

    public int Frequency { get; set; }

    public IntensityPair[] IntensityPairs { get; set; }
  }
}
