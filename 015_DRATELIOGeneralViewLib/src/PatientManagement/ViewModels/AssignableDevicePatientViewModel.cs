/*
 * Wraps a device-side patient so it can be matched to a database patient record, with the device
 * values kept as the fallback. The constructor subscribes to the browser's PatientFound and
 * PatientSelected events, then starts a search by the device patient's UniqueId. The found result
 * sets IsInDatabase. A later selection either copies the chosen record's fields over the displayed
 * ones or restores them from the device Model.
 */
using System;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
	public class AssignableDevicePatientViewModel : FullDevicePatientViewModel
	{
		public PatientBrowserViewModel<IPatient, MatchedPatientViewModel> PatientBrowserViewModel
		{
			get;
		}

		/// <summary>
		/// Null until the browser answers the initial search; after that it is true or false, and
		/// it is set again on every selection or deselection.
		/// </summary>
		public bool? IsInDatabase
		{
			get;
			private set;
		}

		public bool IsAssigned
		{
			get;
			private set;
		}

		public AssignableDevicePatientViewModel(IDevicePatient devicePatient, PatientBrowserViewModel<IPatient, MatchedPatientViewModel> patientBrowserViewModel, IPreviewGenerator<ITestData> previewGenerator) : base(devicePatient, previewGenerator)
		{
			PatientBrowserViewModel = patientBrowserViewModel;
			PatientBrowserViewModel.PatientFound += delegate(bool found)
			{
				IsInDatabase = found;
				OnPropertyChanged("IsInDatabase");
			};
			PatientBrowserViewModel.PatientSelected += delegate(IPatient patient)
			{
				if (patient != null)
				{
					IsInDatabase = true;
					IsAssigned = true;
					base.FirstName = patient.FirstName;
					base.LastName = patient.LastName;
					// A default DateTime (January 1 of year 1) counts as no known birth date and
					// becomes null.
					DateTime? birthDate = ((!(default(DateTime) == patient.BirthDate)) ? new DateTime?(patient.BirthDate) : ((DateTime?)null));
					base.BirthDate = birthDate;
					base.Id = patient.SocialSecurityNumber;
					base.UniqueId = patient.UniqueId;
				}
				else
				{
					// A null selection means deselection, so every displayed field goes back to
					// the device Model's values.
					IsInDatabase = false;
					IsAssigned = false;
					base.FirstName = base.Model.FirstName;
					base.LastName = base.Model.LastName;
					DateTime? birthDate2 = ((!(default(DateTime) == base.Model.BirthDate)) ? new DateTime?(base.Model.BirthDate) : ((DateTime?)null));
					base.BirthDate = birthDate2;
					base.Id = base.Model.Id;
					base.UniqueId = base.Model.UniqueId;
				}
				OnPropertyChanged("IsInDatabase");
				OnPropertyChanged("IsAssigned");
				OnPropertyChanged("FirstName");
				OnPropertyChanged("LastName");
				OnPropertyChanged("Name");
				OnPropertyChanged("BirthDate");
				OnPropertyChanged("LocalizedDateOfBirth");
				OnPropertyChanged("Id");
				OnPropertyChanged("UniqueId");
			};
			// This runs only after both handlers are attached, so a fast PatientFound answer still
			// reaches IsInDatabase.
			PatientBrowserViewModel.SearchPatientCommand.Execute(devicePatient.UniqueId);
		}
	}
}
