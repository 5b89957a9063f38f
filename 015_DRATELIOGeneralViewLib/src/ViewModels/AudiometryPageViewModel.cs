/*
 * Serves as the page model for tone-hearing tests. It supplies an audiometry-typed empty test data
 * model for the current device and interface. Its session print preview includes grades of hearing
 * loss only while the GradeHearingLoss command is active. After each base command refresh, it
 * pushes the legend and grading command states into the current test data model.
 */
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.ViewModels
{
	/// <summary>To be used as the global DataContext for all Audiometry related measurements</summary>
	public class AudiometryPageViewModel : MeasurementPageViewModel
	{
		public AudiometryPageViewModel(IPrintTemplateProvider printTemplateProvider)
			: base(printTemplateProvider)
		{
		}

		// <see cref="MeasurementPageViewModel.NullTestDataViewModel" />
		public override TestDataViewModel NullTestDataViewModel =>
			new TestDataViewModel(MeasurementTypeEnum.Audiometry, CurrentDeviceProperties, CurrentInterfaceProvider);

		// <see cref="MeasurementPageViewModel.CreatePrintPreviewModel" />
		public override PrintPreviewViewModel CreatePrintPreviewModel(System.Action closeAction = default)
			=> new PairingSessionPreviewViewModel(CurrentPatientViewModel, SettingsManager.Get<ReportSettings>(), m_printTemplateProvider, DisplayOptions.Print.WithGradesOfHearingLoss(CommandViewModels[CommandEnum.GradeHearingLoss].IsActive))
				{ CloseAction = closeAction };

		/// <summary>
		/// Runs the base refresh first so the command set and the current test data model are
		/// settled before the audiometry-specific states are applied to them.
		/// </summary>
		protected override void UpdateCommandViewModels(bool resetHint)
		{
			base.UpdateCommandViewModels(resetHint);

			// Re-raising change notifications lets bound buttons re-query their state after the
			// base refresh.
			CommandViewModels[CommandEnum.ShowHideLegend].RaisePropertyChanged();
			CommandViewModels[CommandEnum.GradeHearingLoss].RaisePropertyChanged();

			// Only tests that support a legend or grading receive the toggle, and other tests are
			// left untouched.
			if (CurrentTestDataViewModel.SupportsAudiogramLegend)
				CurrentTestDataViewModel.ShowHideAudiogramLegend(CommandViewModels[CommandEnum.ShowHideLegend].IsActive);
			if (CurrentTestDataViewModel.SupportsGradesOfHearingLoss)
				CurrentTestDataViewModel.ShowHideGradesOfHearingLoss(CommandViewModels[CommandEnum.GradeHearingLoss].IsActive);

			// A single-measurement page keeps the clear-selection command inactive.
			// MultiAudiometryPageViewModel sets it back to true after calling this method.
			CommandViewModels[CommandEnum.ClearMultimeasurementSelection].IsActive = false;
		}
	}
}
