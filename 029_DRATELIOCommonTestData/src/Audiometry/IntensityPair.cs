/*
 * Plain pair of integer intensities, one for the right ear and one for the left.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class IntensityPair
  {
    public int RightEarIntensity { get; set; }
    
    public int LeftEarIntensity { get; set; }
  }
}
