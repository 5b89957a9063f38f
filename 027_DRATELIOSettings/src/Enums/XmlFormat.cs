namespace DRATELIO.Settings.Enums
{
  public enum XmlFormat
  {
    None,
    Dratelio,
    Noah
  }
}
