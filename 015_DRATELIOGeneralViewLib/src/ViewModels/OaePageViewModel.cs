/*
 * Serves as the page model for ear-emission tests. It differs from the base page only in that its
 * empty test data model is typed OaeDiagnostic for the current device and interface.
 */
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.ViewModels
{
	/// <summary>To be used as the global DataContext for all Otoacoustic related measurements</summary>
	public class OaePageViewModel : MeasurementPageViewModel
	{
		public OaePageViewModel(IPrintTemplateProvider printTemplateProvider)
			: base(printTemplateProvider)
		{
		}

		// <see cref="MeasurementPageViewModel.NullTestDataViewModel" />
		public override TestDataViewModel NullTestDataViewModel =>
			new TestDataViewModel(MeasurementTypeEnum.OaeDiagnostic, CurrentDeviceProperties, CurrentInterfaceProvider);
	}
}
