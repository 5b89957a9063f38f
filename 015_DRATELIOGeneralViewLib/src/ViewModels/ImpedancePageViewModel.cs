/*
 * Serves as the page model for middle-ear pressure tests. It adds a Filtering command, bound to
 * Ctrl+R, that toggles the stimulus filter of the current test data model. Each command refresh
 * maps the command's active state onto StimulusFilter. A reset, or a test without filtering
 * support, deactivates the command and falls back to OnUnweighted or Off.
 */
using System.Windows.Input;

using DRATELIO.GuiViewModels.Commands;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.MeasurementViewModels;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.ViewModels
{
	/// <summary>To be used as the global DataContext for all Immittance related measurements</summary>
	public class ImpedancePageViewModel : MeasurementPageViewModel
	{
		public ImpedancePageViewModel(IPrintTemplateProvider printTemplateProvider)
			: base(printTemplateProvider)
		{
			// Set the command
			CommandViewModels[CommandEnum.Filtering] = new GuiViewModels.Commands.CommandViewModel(
				new ParameterCommand<TestDataViewModel>(
					t => t.SupportsFiltering,
					t =>
					{
						// Toggles first and then copies t.IsFiltering back, so the command's
						// active state mirrors the model instead of flipping on its own.
						t.ToggleStimulusFilter();
						CommandViewModels[CommandEnum.Filtering].IsActive = t.IsFiltering;
					}),
				() => CurrentTestDataViewModel,
				StringIDEnum.LANID_FILTERING,
				t => ((TestDataViewModel)t).SupportsFiltering,
				new KeyGesture(System.Windows.Input.Key.R, System.Windows.Input.ModifierKeys.Control));
		}

		// <see cref="MeasurementPageViewModel.NullTestDataViewModel" />
		public override TestDataViewModel NullTestDataViewModel =>
			new TestDataViewModel(MeasurementTypeEnum.Impedance, CurrentDeviceProperties, CurrentInterfaceProvider);

		protected override void UpdateCommandViewModels(bool resetHint)
		{
			base.UpdateCommandViewModels(resetHint);

			CommandViewModels[CommandEnum.Filtering].RaisePropertyChanged();

			// On a reset the filter returns to its default. Example: a test with filtering gets
			// OnUnweighted, and one without gets Off.
			if (resetHint || !CurrentTestDataViewModel.SupportsFiltering)
			{
				CommandViewModels[CommandEnum.Filtering].Deactivate();
				CurrentTestDataViewModel.StimulusFilter = CurrentTestDataViewModel.SupportsFiltering
					? StimulusFilterEnum.OnUnweighted
					: StimulusFilterEnum.Off;
			}
			else
			{
				// With filtering supported and no reset, an active command gives OnWeighted and an
				// inactive one gives OnUnweighted.
				CurrentTestDataViewModel.StimulusFilter = CommandViewModels[CommandEnum.Filtering].IsActive
					? StimulusFilterEnum.OnWeighted
					: StimulusFilterEnum.OnUnweighted;
			}
		}
	}
}
