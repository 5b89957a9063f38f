namespace DRATELIO.Settings.Enums
{
  public enum ViewModeEnum
  {
    None,
    Stacked,
    Combined,
    Abreast,
    Mono,

    // Names used by other parts.
    InLine,
    Separated,
    OnlineViewing,
    Full,
    Tympanometry,
    TympanometryReflex,
    TympanometryReflexTransient,
    A,
    B,
    C,

    // Other names of the members above.
    Unknown = None,
    NotSet = None,
    Stack = Stacked,
    Single = Combined,
    LeftRight = Combined,
    Dual = Abreast,
    SideBySide = Abreast,
    RightViewLeft = Abreast
  }
}
