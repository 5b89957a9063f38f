using DRATELIO.SybeNo.Class;

namespace DRATELIO.Settings.Enums
{
  public enum IntegrationTypeEnum
  {
    None,
    Gdt,
    Xml
  }
}
