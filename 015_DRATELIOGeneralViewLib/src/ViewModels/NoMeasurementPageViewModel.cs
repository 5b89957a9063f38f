/*
 * Wraps the command set for a patient without measurements. It has no print template provider and
 * no empty test data model. Becoming current only refreshes the commands with the hint reset, and
 * Unmask is hidden after every refresh.
 */
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.ViewModels
{
	/// <summary>To be used to wrap the test data and commands for a patient without any measurements</summary>
	public class NoMeasurementPageViewModel : MeasurementPageViewModel
	{
		/// <summary>Passes no printTemplateProvider to the base constructor.</summary>
		public NoMeasurementPageViewModel() : base(printTemplateProvider: default)
		{
		}

		/// <summary>Always returns <see langword="null"/> because no measurement is displayed.</summary>
		public override TestDataViewModel NullTestDataViewModel => default;

		/// <summary>Only updates the commands because nothing is displayed.</summary>
		public override void MakeCurrent() => UpdateCommandViewModels(resetHint: true);

		/// <summary>
		/// Hiding Unmask after the base refresh keeps the base from showing it again.
		/// </summary>
		protected override void UpdateCommandViewModels(bool resetHint)
		{
			base.UpdateCommandViewModels(resetHint);

			CommandViewModels.Hide(CommandEnum.Unmask);
		}
	}
}
