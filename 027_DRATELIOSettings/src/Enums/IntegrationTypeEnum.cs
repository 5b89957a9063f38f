using DRATELIO.SybeNo.Class;

namespace DRATELIO.Settings.Enums
{
  public enum IntegrationTypeEnum
  {
    None,
    Gdt,
    Xml,

    // Names used by other parts.
    Other,

    // Other names of the members above.
    NoIntegration = None,
    GDT21 = Gdt,
    GdtFile = Gdt,
    CeusGdt = Gdt,
    XML = Xml,
    XmlFile = Xml
  }
}
