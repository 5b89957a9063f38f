using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
    /// <summary>
    /// Patient download for a database that transfers only its selected patient: the sessions of
    /// the device patients go to the selected patient, so device patients are not assigned.
    /// </summary>
    public class SingleDbPatientDownloadViewModel : DbPatientDownloadViewModel
    {
        public SingleDbPatientDownloadViewModel(IModuleDatabase database, IDialogService dialogService, IPrintContext printContext)
            : base(database, dialogService, printContext)
        {
        }

        protected override FullDevicePatientViewModel CreateDevicePatientViewModel(IDevicePatient devicePatient)
            => new FullDevicePatientViewModel(devicePatient, m_printContext.PreviewGenerator);
    }
}
