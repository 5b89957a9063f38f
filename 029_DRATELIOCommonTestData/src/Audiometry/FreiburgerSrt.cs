using System;
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Audiometry
{
  /// <summary>Specifies the settings for speech audiometry according to Freiburger speech test numbers</summary>
  public class FreiburgerSrt
  {
    /// <summary>Is a probability, usually 50%</summary>
    public int    Percentage => 50;

    /// <summary>The sound pressure level in Db from which the intensity on the device is set. Passes the DecibelHL value to the device</summary>
    public double LevelHL    { get; set; }

    /// <summary>The sound pressure level in dB from which the intensity on the device is set.Passes the DecibelSPL value to the device</summary>
    public double LevelSPL   { get; set; }
    public InputTypesEnum SignalType { get; set; }

    /// <summary>No of dB HL, only for information</summary>
    [Obsolete]
    public int?   MaskingLevelHL       { get; set; }
    
    /// <summary>Hörpegel in dB before  noise, from which the message level is set</summary>
    public int?   MaskingLevelSPL      { get; set; }
    /// <summary>Unique identification of the Freiburger speech test consisting of: Text number and number of current call of the words</summary>
    public string TestName             { get; set; }
    public string TestGroupName        { get; set; }
    /// <summary>Unique index in all Freiburger speech tests. Count from bottom to top 0.1.2..</summary>
    public int    Index                { get; set; }
    public int?   OtherMaskingLevelSPL { get; set; }
    public string OtherTestName        { get; set; }
    public string OtherTestGroupName   { get; set; }
    public int?   OtherIndex           { get; set; }

    /// <summary>Gets value indicating whether Speech audiometry with single point frequency(e.g SiSi).</summary>
    public bool   IsSinglePoint        => -1 == (OtherIndex ?? -1);
    /// <summary>Gets the maximum index of both speech audiometry signal points.</summary>
    public int    ReferenceIndex       => Math.Max(Index, OtherIndex ?? -1);
  }
}
