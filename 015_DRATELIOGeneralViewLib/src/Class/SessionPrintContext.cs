/*
 * Print context whose template provider and preview generator are created once per instance and
 * returned unchanged on every access.
 */
using DRATELIO.GeneralViewLib.Printing;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.Class
{
  public class SessionPrintContext : IPrintContext
  {
    public IPrintTemplateProvider PrintTemplateProvider { get; } = new SessionPrintTemplateProvider();
    public IPreviewGenerator<Common.TestData.Interface.ITestData> PreviewGenerator { get; } = new PreviewGenerator();
  }
}
