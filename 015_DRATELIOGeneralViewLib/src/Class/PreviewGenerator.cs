/*
 * Produces print preview documents by delegating to the RenderingExtensions methods; the
 * single-argument overload renders with no supporting test data.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.Class
{
  public class PreviewGenerator : IPreviewGenerator<ITestData>
  {
    #region Implementation of IPreviewGenerator<in ITestData>

    public FixedDocument CreatePreview(ITestData testData)
    {
      return testData.ToPreviewFixedDocument();
    }
    public FixedDocument CreatePreview( ITestData testData, IEnumerable< ITestData > supportingTestData )
    {
      // The supporting test data is passed through unchanged into the rendering context.
      return testData.ToPreviewFixedDocument( supportingTestData );
    }

    #endregion
  }
}
