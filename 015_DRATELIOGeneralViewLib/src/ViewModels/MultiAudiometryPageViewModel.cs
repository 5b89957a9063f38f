/*
 * Extends the audiometry page to compare several checked measurements at once. UpdateFrom moves
 * the CollectionChanged subscription from the previous patient's checked-measurement list to the
 * new patient's list. Each later change to that list rebuilds the current test data model from the
 * stored test data and refreshes the commands. CreateTestDataViewModel builds a
 * MultiTestDataViewModel over the checked list, showing high frequencies unless the display type
 * is CE, and remembers the test data for those rebuilds.
 */
using System;
using System.Collections.Specialized;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.ViewModels
{
	/// <summary>To be used as the global DataContext for multi measurement Audiometry</summary>
	public class MultiAudiometryPageViewModel : AudiometryPageViewModel
	{
		/// <summary>
		/// Holds the last test data passed to CreateTestDataViewModel. It is null until the first
		/// creation, and list changes arriving before then are ignored.
		/// </summary>
		protected ITestData m_testData;

		public MultiAudiometryPageViewModel(IPrintTemplateProvider printTemplateProvider)
			: base(printTemplateProvider)
		{
		}

		private void OnCheckedTestDataItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Reset notifications cause no rebuild and no log entry.
			if (e.Action == NotifyCollectionChangedAction.Reset)
				return;

			if (m_testData is null)
				return;

			base.CreateCurrentTestDataViewModel(m_testData);
			UpdateCommandViewModels(false);

			// Only the first added or removed item is logged. Move and Replace changes still
			// rebuild but log nothing.
			if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems[0] is MeasurementViewModel addedMeasurement)
				MessageLogger.Log(Common.Logging.Enums.LogLevel.Info, this, $"Adding {addedMeasurement.MeasurementFilterType} measurement from {addedMeasurement.LocalizedCreateDate}");
			else
				if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems[0] is MeasurementViewModel removedMeasurement)
					MessageLogger.Log(Common.Logging.Enums.LogLevel.Info, this, $"Removing {removedMeasurement.MeasurementFilterType} measurement from {removedMeasurement.LocalizedCreateDate}");
		}

		protected override TestDataViewModel CreateTestDataViewModel(ITestData testData)
		{
			var result = new MultiTestDataViewModel(testData, CurrentPatientViewModel.SessionCollectionViewModel.CheckedMeasurementItems, DisplayOptions.CompareAudiometry.WithHighFrequencies(testData.DisplayType() != DisplayTypeEnum.CE));
			m_testData = testData;
			return result;
		}

		/// <summary>
		/// Repeats the high-frequency rule, here read from the current device settings, and adds
		/// grading from the GradeHearingLoss command.
		/// </summary>
		public override PrintPreviewViewModel CreatePrintPreviewModel(System.Action closeAction = default)
			=> new MultiMeasurementPreviewViewModel(CurrentPatientViewModel, SettingsManager.Get<ReportSettings>(), m_printTemplateProvider, DisplayOptions.CompareAudiometry.WithHighFrequencies(CurrentTestDataViewModel.DeviceViewModel.SettingsViewModel.DisplayType != DisplayTypeEnum.CE).WithGradesOfHearingLoss(CommandViewModels[CommandEnum.GradeHearingLoss].IsActive))
			{ CloseAction = closeAction };

		// <see cref="PageViewModel.UpdateFrom" />
		public override void UpdateFrom(PatientViewModel patientViewModel)
		{
			if (CurrentPatientViewModel != null)
			{
				// Unsubscribing before base.UpdateFrom replaces the patient stops the old list
				// from triggering rebuilds on this page.
				CurrentPatientViewModel.SessionCollectionViewModel.CheckedMeasurementItems.CollectionChanged -= OnCheckedTestDataItemsChanged;
			}
			base.UpdateFrom(patientViewModel);
			CurrentPatientViewModel.SessionCollectionViewModel.CheckedMeasurementItems.CollectionChanged += OnCheckedTestDataItemsChanged;
		}

		protected override void UpdateCommandViewModels(bool resetHint)
		{
			base.UpdateCommandViewModels(resetHint);

			// Overrides the false set by the audiometry base, so the clear-selection command stays
			// active on this page.
			CommandViewModels[CommandEnum.ClearMultimeasurementSelection].IsActive = true;
		}
	}
}
