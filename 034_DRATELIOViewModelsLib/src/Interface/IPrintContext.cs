/*
 * Bundles the template provider and preview generator needed to print test data.
 */
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IPrintContext
    {
        IPrintTemplateProvider PrintTemplateProvider { get; }
        IPreviewGenerator<ITestData> PreviewGenerator { get; }
    }
}
