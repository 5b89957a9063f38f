/*
 * Shared file extension constants. Each includes the leading dot, so it can be appended directly
 * to a base name.
 */
namespace DRATELIO.SybeNo.Class
{
  public static class FileExtensions
  {
    public static readonly string Log = ".log";
    public static readonly string Gdt = ".gdt";
    public static readonly string Xml = ".xml";
    public static readonly string Pdf = ".pdf";
    public static readonly string Tdt = ".tdt";
  }
}
