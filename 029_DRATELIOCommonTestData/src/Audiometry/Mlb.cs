/*
 * Audiometry record displayed as two audiograms that carries an array of threshold pairs; its
 * other settings come from the shared base.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Mlb : AudiometryBase
  {
    public Mlb()
    {
      DisplayType = DisplayTypeEnum.TwoAudiograms;
    }

    public ThresholdPair[] ThresholdPairs { get; set; }
  }
}
