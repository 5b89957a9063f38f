namespace DRATELIO.Settings.Enums
{
  public enum XmlFormat
  {
    None,
    Dratelio,
    Noah,

    // Other names of the members above.
    ExportingXml = Dratelio,
    OtoAccess = Noah
  }
}
