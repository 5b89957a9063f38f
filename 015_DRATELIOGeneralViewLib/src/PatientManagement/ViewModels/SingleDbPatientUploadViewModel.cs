/*
 * Offers the database's selected patient as the only upload match, with searching switched off.
 * PatientCount is 1 or 0 depending on whether a patient is selected, and UpdateFilteredPatients
 * rebuilds the list to match.
 */
using System.Linq;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
    /// <summary>
    /// Patient upload for a database that transfers only its selected patient: the selected
    /// patient is the only one offered, without search.
    /// </summary>
    public class SingleDbPatientUploadViewModel : DbPatientUploadViewModel
    {
        public SingleDbPatientUploadViewModel(IModuleDatabase database, IDialogService dialogService)
            : base(database, dialogService)
        {
        }

        public override bool SupportsFiltering => false;

        public override int PatientCount => null != m_database.SelectedPatient ? 1 : 0;

        protected override void UpdateFilteredPatients()
        {
            // The list is emptied first, so it never holds more than one entry, and it stays empty
            // when there is no selected patient.
            FilteredPatients.Clear();

            var patient = m_database.SelectedPatient;
            if (null != patient)
            {
                // The entry is disabled when a selected device patient has the same UniqueId as
                // the database patient. With no device patients selected, All returns true and the
                // entry is enabled.
                FilteredPatients.Add(new MatchedPatientViewModel(patient, m_database, m_addPatientCommand, null)
                {
                    IsEnabled = SelectedDevicePatients.All(devicePatient => devicePatient.UniqueId != patient.UniqueId),
                });
            }
        }
    }
}
