/*
 * Wraps another preview generator and adds supporting test data. The one-argument CreatePreview
 * looks up that data from the session and forwards both to the inner generator, while the
 * two-argument overload passes its arguments straight through.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Class
{
	public class SupplementingDecorator: IPreviewGenerator<ITestData>
	{
		readonly IPreviewGenerator<ITestData> m_previewGenerator;
		readonly SessionViewModel m_sessionViewModel;

		public SupplementingDecorator(IPreviewGenerator<ITestData> previewGenerator, SessionViewModel sessionViewModel)
		{
			m_previewGenerator = previewGenerator;
			m_sessionViewModel = sessionViewModel;
		}

		/// <summary>
		/// The supporting data is chosen from the session by the measurement type of the given test
		/// data.
		/// </summary>
		public FixedDocument CreatePreview(ITestData testData) => m_previewGenerator.CreatePreview(testData, m_sessionViewModel.GetSupportingTestData(testData.GetMeasurementType()));

		public FixedDocument CreatePreview(ITestData testData, IEnumerable<ITestData> supportingTestData) => m_previewGenerator.CreatePreview(testData, supportingTestData);
	}
}
