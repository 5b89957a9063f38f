/*
 * Moves patient lists in both directions between a device-side collection (Uploader) and a patient
 * store (Downloader), reporting progress and errors through a dialog service. UploadTo reads the
 * destination's current patients into Uploader, takes Uploader's list back, and DoUpload either
 * diffs old against new on a storage or overwrites a plain destination. DownloadFrom reads the
 * source, lets Downloader build view models, and DoDownload stores those with sessions, then may
 * strip the downloaded data from the source via UpdateSource. Both paths share the Progress
 * reporter and DownloadProgressMapper, and each returns a TransferStatus: Error when the device
 * can't be read, Cancelled on a null list, Failed on exceptions or false results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.Common.Logging;

namespace DRATELIO.GuiViewModels.Class
{
    /// <summary>
    /// T must act as both source and destination, because UploadTo puts patients into Uploader and
    /// then reads them back.
    /// </summary>
    public abstract class PatientManager<T, U> where T : IDevicePatientSource, IDevicePatientDestination where U : IPatientStorage
    {
        protected PatientManager(T uploader, U downloader, IDialogService dialogService)
        {
            Uploader = uploader;
            Downloader = downloader;
            // A null dialog service is replaced by NullDialogService.Instance, so the many
            // DialogService calls below need no null checks.
            DialogService = dialogService ?? NullDialogService.Instance;
            // Fractions run from 0 to 1 and are shown as percent, e.g. 0.25 becomes 25; null
            // switches the dialog to an indeterminate display. Progress<T> runs this callback on
            // the synchronization context captured at construction.
            Progress = new Progress<double?>(fraction =>
            {
                if (fraction.HasValue)
                {
                    DialogService.ShowProgressValue(this, fraction.Value * 100);
                }
                else
                {
                    DialogService.ShowProgressIndeterminate(this);
                }
            });
        }

        public T Uploader { get; }
        public U Downloader { get; }
        protected IDialogService DialogService { get; }
        protected IProgress<double?> Progress { get; }
        /// <summary>
        /// Slot 0 is used while building view models, slot 1 while storing them and slot 2 while
        /// updating the source, so subclasses must supply at least three slots.
        /// </summary>
        protected abstract ProgressMapper DownloadProgressMapper { get; }

        /// <summary>
        /// Decides patient identity for every diff in this class; UpdateSource's plain-destination
        /// branch matches by UniqueId instead.
        /// </summary>
        private readonly DevicePatientComparer m_devicePatientComparer = new DevicePatientComparer();

        public virtual async Task<TransferStatus> UploadTo(IDevicePatientDestination destination)
        {
            var oldDevicePatients = new List<IDevicePatient>();

            //Get patients from a not empty destination
            if (destination is IDevicePatientSource destinationAsSource)
            {
                DialogService.ShowProcessingIndicator(this);

                try
                {
                    // The destination's current patients become the old list for the diff in
                    // DoUpload and are also put into Uploader below.
                    oldDevicePatients.AddRange(await destinationAsSource.GetDevicePatientsAsync(false, Progress));
                }
                catch (Exception e)
                {
                    MessageLogger.Instance.LogError(GetType(), "Failed to get device patients!", e);
                    DialogService.HideProgress(this);
                    DialogService.HideProcessingIndicator(this);
                    DialogService.ShowMessage(LanguageReader.Instance.GetString(StringIDEnum.Error),
                        string.Format(LanguageReader.Instance.GetString(StringIDEnum.UnableToAccessDiagnosticDeviceMessage), destinationAsSource.Name));

                    return TransferStatus.Error;
                }

                await Uploader.PutDevicePatientsAsync(oldDevicePatients);
                DialogService.HideProgress(this, 100);
                DialogService.HideProcessingIndicator(this, 100);
            }


            // A null list yields Cancelled and skips the transfer entirely.
            var devicePatients = await Uploader.GetDevicePatientsAsync(false);
            if (devicePatients != null)
            {
                try
                {
                    DialogService.ShowProcessingIndicator(this);
                    // The finally block hides both indicators whether DoUpload returns, fails or
                    // throws.
                    return await DoUpload(destination, oldDevicePatients, devicePatients.ToList());
                }
                catch (Exception e)
                {
                    MessageLogger.Instance.LogError(GetType(), "Failed to upload patients!", e);
                    return TransferStatus.Failed;
                }
                finally
                {
                    DialogService.HideProgress(this);
                    DialogService.HideProcessingIndicator(this);
                }
            }

            return TransferStatus.Cancelled;
        }

        protected virtual async Task<TransferStatus> DoUpload(IDevicePatientDestination destination,
            List<IDevicePatient> oldDevicePatients, List<IDevicePatient> newDevicePatients)
        {
            //Don't overwrite patients in a patient storage (this would delete patient sessions)
            if (destination is IDevicePatientStorage destinationAsStorage)
            {
                // Patients are matched by the comparer in both directions, e.g. old {A,B} and new
                // {B,C} give removed {A} and added {C}, and the reorder then brings the storage to
                // B,C.
                var removedPatients = oldDevicePatients.Where(devicePatient => newDevicePatients.All(p => !AreDevicePatientsEqual(p, devicePatient))).ToList();
                var addedPatients = newDevicePatients.Where(devicePatient => oldDevicePatients.All(p => !AreDevicePatientsEqual(p, devicePatient))).ToList();

                // The counts passed are the removals, twice the additions and 1 for the reorder,
                // indexed 0, 1 and 2 below.
                var progress = new ProgressMapper(Progress, removedPatients.Count, 2 * addedPatients.Count, 1);

                // Each step stops the upload with Failed on a false result; later steps are
                // skipped and changes already made are not rolled back.
                if (!await destinationAsStorage.RemoveDevicePatientsAsync(removedPatients, progress[0]))
                {
                    return TransferStatus.Failed;
                }

                if (!await destinationAsStorage.AddDevicePatientsAsync(addedPatients, progress[1]))
                {
                    return TransferStatus.Failed;
                }

                return await destinationAsStorage.ReorderDevicePatientsAsync(newDevicePatients, progress[2])
                    ? TransferStatus.Success
                    : TransferStatus.Failed;
            }

            // Destinations that are not storages get the whole new list in one put.
            return await destination.PutDevicePatientsAsync(newDevicePatients, Progress)
                ? TransferStatus.Success
                : TransferStatus.Failed;
        }

        private bool AreDevicePatientsEqual(IDevicePatient p1, IDevicePatient p2) => m_devicePatientComparer.Equals(p1, p2);

        public virtual async Task<TransferStatus> DownloadFrom(IDevicePatientSource source)
        {
            var oldDevicePatients = new List<IDevicePatient>();

            #region get old device patients

            DialogService.ShowProcessingIndicator(this);

            try
            {
                // On success the indicators are hidden here, because the next phase shows its own.
                oldDevicePatients.AddRange(await source.GetDevicePatientsAsync(true, Progress));
                DialogService.HideProgress(this);
                DialogService.HideProcessingIndicator(this);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.LogError(GetType(), "Failed to get device patients!", e);
                DialogService.HideProgress(this);
                DialogService.HideProcessingIndicator(this);
                DialogService.ShowMessage(LanguageReader.Instance.GetString(StringIDEnum.Error),
                    string.Format(LanguageReader.Instance.GetString(StringIDEnum.UnableToAccessDiagnosticDeviceMessage), source.Name));

                return TransferStatus.Error;
            }

            #endregion

            // A null result means no download happens and Cancelled is returned.
            var patientViewModels = await Downloader.GetPatientsAsync(oldDevicePatients, DownloadProgressMapper[0]);
            if (patientViewModels != null)
            {
                try
                {
                    DialogService.ShowProcessingIndicator(this);
                    return await DoDownload(source, patientViewModels.ToList(), oldDevicePatients);
                }
                catch (Exception e)
                {
                    MessageLogger.Instance.LogError(GetType(), "Failed to download sessions!", e);
                    return TransferStatus.Failed;
                }
                finally
                {
                    // The old list is cleared on every exit from the try, including exceptions.
                    oldDevicePatients.Clear();
                    DialogService.HideProgress(this);
                    DialogService.HideProcessingIndicator(this);
                }
            }

            oldDevicePatients.Clear();
            return TransferStatus.Cancelled;
        }

        protected virtual async Task<TransferStatus> DoDownload(IDevicePatientSource source,
            List<TransferablePatientViewModel> patientViewModels,
            List<IDevicePatient> oldDevicePatients)
        {
            // Only patients with at least one session are stored; if storing fails the source is
            // left untouched and Failed is returned.
            if (await Downloader.PutPatientsAsync(patientViewModels.Where(p => p.SessionCollectionViewModel.SessionCount > 0), DownloadProgressMapper[1]))
            {
                try
                {
                    if (SettingsManager.Get<GeneralSettings>().UpdateSourceAfterDownload)
                    {
                        // The prompt reuses the unable-to-access message with the source's name,
                        // captioned as an error.
                        string question = string.Format(LanguageReader.Instance.GetString(StringIDEnum.UnableToAccessDiagnosticDeviceMessage), source.Name);
                        string caption = LanguageReader.Instance.GetString(StringIDEnum.Error);
                        bool showDialog;

                        //As long as the source doesn't respond, ask the user whether to try again
                        do
                        {
                            // The check repeats while the source does not respond and the user
                            // answers Yes; any other answer leaves showDialog true.
                            showDialog = !await source.CheckForResponse();
                        }
                        while (showDialog && await DialogService.ShowMessageAsync(caption, question) == PromptResponse.Yes);

                        // When the user gave up, showDialog is still true, so UpdateSource is
                        // skipped and the failure is only logged.
                        bool success = !showDialog && await UpdateSource(source, oldDevicePatients, patientViewModels);
                        if (!success)
                        {
                            MessageLogger.Instance.LogError(GetType(), $"Failed to delete measurements from {source.Name}!");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Problems while updating the source are only logged; the result stays Success
                    // because the patients were already stored.
                    MessageLogger.Instance.LogError(GetType(), "Failed to update download source!", e);
                }
                finally
                {
                    // Progress is hidden with Downloader as owner, not this.
                    DialogService.HideProgress(Downloader, 100);
                }

                return TransferStatus.Success;
            }

            return TransferStatus.Failed;
        }

        protected virtual async Task<bool> UpdateSource(IDevicePatientSource source, List<IDevicePatient> devicePatients,
            List<TransferablePatientViewModel> patientViewModels)
        {
            switch (source)
            {
                case IDevicePatientStorage devicePatientStorage:
                    {
                        // Patients whose matching view model has sessions are removed from the
                        // storage, since their data is now stored.
                        var removedPatients =
                            devicePatients.Where(
                                d => patientViewModels.Any(
                                         p => AreDevicePatientsEqual(d, p.DevicePatient)
                                                && p.SessionCollectionViewModel.SessionCount > 0)).ToList();

                        // Matched patients without sessions are kept, but their sessions are
                        // cleared; device patients with no matching view model are not touched.
                        var emptiedPatients =
                            devicePatients.Where(
                                d => patientViewModels.Any(
                                        p => AreDevicePatientsEqual(d, p.DevicePatient)
                                             && p.SessionCollectionViewModel.SessionCount == 0)).ToList();

                        var progress = new ProgressMapper(DownloadProgressMapper[2], removedPatients.Count, emptiedPatients.Count);

                        // Sessions are cleared only if the removal succeeded.
                        var result = await devicePatientStorage.RemoveDevicePatientsAsync(removedPatients, progress[0]);

                        if (result)
                        {
                            result = await devicePatientStorage.RemoveAllPatientSessionsAsync(emptiedPatients, progress[1]);
                        }

                        return result;
                    }

                // Matching here uses UniqueId, and the remaining list is put back, e.g. source {A
                // with 2 sessions, B with 0} is rewritten as {B}. The storage case is tried first,
                // so this branch only handles sources that are not storages.
                case IDevicePatientDestination devicePatientDestination:
                    {
                        return await devicePatientDestination.PutDevicePatientsAsync(
                            devicePatients
                                .Except(devicePatients
                                    .Where(devicePatient => patientViewModels.Any(
                                        p => p.UniqueId == devicePatient.UniqueId && p.SessionCollectionViewModel.SessionCount > 0))), DownloadProgressMapper[2]);
                    }
                // Sources that are neither storage nor destination cannot be updated, which
                // DoDownload logs as a failure.
                default:
                    return false;
            }
        }
    }
}
