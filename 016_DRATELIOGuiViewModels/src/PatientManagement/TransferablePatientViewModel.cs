/*
 * Turns a device patient into a database patient for transfer. It picks or creates the database
 * patient, takes over the device patient's session collection, and has each session create its
 * database model for that patient. When the database does not support multi-patient transfer, the
 * currently selected database patient is used and no search is made.
 */
using System;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class TransferablePatientViewModel : PatientViewModel
    {
        public TransferablePatientViewModel(FullDevicePatientViewModel devicePatientViewModel, IModuleDatabase database, IPrintContext printContext) : base(database, printContext)
        {
            // An empty device guid is replaced by a new one, which is then used both for the
            // search and for creating the patient.
            var actualUniqueId = devicePatientViewModel.UniqueId == Guid.Empty ? Guid.NewGuid() : devicePatientViewModel.UniqueId;
            // A missing Id falls back to the guid text, so the created patient always has an id
            // string.
            var id = string.IsNullOrEmpty(devicePatientViewModel.Id) ? actualUniqueId.ToString() : devicePatientViewModel.Id;

            if (!database.SupportsMultiPatientTransfer())
            {
                Model = database.SelectedPatient;
            }
            else
            {
                var dbPatient = database.SearchPatient(actualUniqueId);
                if (dbPatient != null)
                {
                    Model = dbPatient;
                }
                else
                {
                    Model = database.CreatePatient(devicePatientViewModel.LastName, devicePatientViewModel.FirstName, devicePatientViewModel.BirthDate, id, actualUniqueId);
                    IsNew = true;
                }
            }
            // Falls back to FallbackGuid when no model is available, for example when no patient
            // is selected.
            UniqueId = Model?.UniqueId ?? FallbackGuid;
            
            SessionCollectionViewModel = devicePatientViewModel.DeviceSessionCollectionViewModel;
            if (SessionCollectionViewModel.SessionCount > 0)
            {
                // A patient whose Id is 0 is saved first, so the sessions create their models only
                // after that save.
                if (Model?.Id == 0)
                { 
                    Model?.SaveSync();
                }
                
                // Session models are created only when sessions exist; each one is tied to the
                // chosen patient.
                SessionCollectionViewModel.SessionViewModels.OfType<SessionViewModel>().ForEach(s => s.CreateModel(database, Model));
            }
            
            DevicePatient = devicePatientViewModel.Model;
        }

        public IDevicePatient DevicePatient { get; }
    }
}
