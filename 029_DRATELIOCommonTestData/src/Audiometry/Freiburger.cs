using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Audiometry
{
  public class Freiburger : Speech
  {
    /// <summary>Specifies the settings for speech audiometry according to Freiburger</summary>
    public FreiburgerSrt FreiburgerSrt              { get; set; }
  }
}
