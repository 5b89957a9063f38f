/*
 * Specialises the interactive patient manager for a module database. When the database supports
 * multi-patient transfer, the upload and download view models handed to the base class are the
 * multi-patient variants; otherwise they are the single-patient variants. Before each transfer,
 * the device destination or source is stored on the matching view model, and the base class then
 * runs the transfer. A failed download shows a translated warning with an OK button.
 */
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib.PatientManagement.ViewModels;
using DRATELIO.GeneralViewLib.ViewModels;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Threading.Tasks;
using DRATELIO.SybeNo.Enums;

namespace DRATELIO.GeneralViewLib.Class
{
  public class InteractiveDbPatientManager :
    InteractivePatientManager<DbPatientUploadViewModel, DbPatientDownloadViewModel>
  {
    public InteractiveDbPatientManager(IModuleDatabase database, IPrintContext printContext, IDialogService dialogService) :
      base( database.SupportsMultiPatientTransfer()
              ? new DbPatientUploadViewModel( database, dialogService )
              : new SingleDbPatientUploadViewModel( database, dialogService ),
            database.SupportsMultiPatientTransfer()
              ? new DbPatientDownloadViewModel( database, dialogService, printContext )
              : new SingleDbPatientDownloadViewModel( database, dialogService, printContext ),
            dialogService )
    {
      // Built once here and returned unchanged by the overriding property for every download.
      DownloadProgressMapper = new ProgressMapper( Progress, 5, 90, 5 );
    }

    protected override ProgressMapper DownloadProgressMapper { get; }

    public override Task<TransferStatus> UploadTo( IDevicePatientDestination destination )
    {
      // Set before delegating, so the uploader already knows the destination when the base
      // transfer starts.
      Uploader.DevicePatientDestination = destination;
      return base.UploadTo( destination );
    }
    
    public override Task<TransferStatus> DownloadFrom( IDevicePatientSource source )
    {
      Downloader.DevicePatientSource = source;
      return base.DownloadFrom( source );
    }

    protected override void ShowDownloadFailedMessage() =>
      DialogService.ShowMessage( LanguageReader.Instance.GetString( StringIDEnum.ID_LOADING_PATIENT_LIST_FAILED),
                                 LanguageReader.Instance.GetString( StringIDEnum.ID_LOADING_DATA_FAILED ),
                                 PromptButtons.Ok,
                                 PromptImage.Warning );
  }
}
