using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
  /// <summary>Specifies the properties of tone and speech audiometry results.</summary>
  public class Result
  {
    public int  Frequency       { get; set; }
    public int? Intensity       { get; set; }
    public int  Percentage      { get; set; }
    public int  GivenCount      { get; set; }
    public int  RecognizedCount { get; set; }
  }
}
