namespace DRATELIO.Settings.Enums
{
  public enum ViewModeEnum
  {
    None,
    Stacked,
    Combined,
    Abreast,
    Mono
  }
}
