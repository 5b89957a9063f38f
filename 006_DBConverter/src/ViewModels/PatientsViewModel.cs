/*
 * Loads the patients found in the old database into a checkbox list and keeps the select-all state
 * and selected count current. Select saves the converter settings, clears the list and starts
 * FillPatientList. That method runs the generator on a worker thread, reports corrupt records,
 * adds each patient under m_collectionLock and then ticks all of them if any were found. Each
 * patient's ShallBeConverted change raises change notifications for the tri-state toggle and the
 * count. WPF collection synchronization shares the same lock, so bindings can read the list while
 * the worker thread fills it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DBConverter.Class;
using DBConverter.Interfaces;
using DBConverter.Settings;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DBConverter.ViewModels
{
    /// <summary>
    /// View model of list of patients.
    /// </summary>
    internal class PatientsViewModel : BaseViewModel, ISelectable
    {
        /// <summary>
        /// Passed to both ShowProcessingIndicator and HideProcessingIndicator, so showing and
        /// hiding must use this same string.
        /// </summary>
        public static string ActuatorDBAccess { get; } = "DB Access";

        private readonly IModuleDatabase m_moduleDatabase;

        private readonly IDialogService m_dialogService;

        /// <summary>
        /// Written on the worker thread inside CreatePatientViewModelsAsync and meaningful only
        /// after that task has finished; no change notification is raised for it.
        /// </summary>
        public int NumberOfCorruptPatients { get; private set; }

        /// <summary>
        /// Taken by every add to PatientViewModels, by IsAnyPatientShallBeConverted and by WPF's
        /// binding engine through the registration below.
        /// </summary>
        private readonly object m_collectionLock;

        /// <summary>
        /// Checkboxes for all the patients.
        /// </summary>
        public ICollection<DRATELIOPatientViewModel> PatientViewModels { get; } =
            new ObservableCollection<DRATELIOPatientViewModel>();

        public PatientsViewModel(IModuleDatabase moduleDatabase, IDialogService dialogService)
        {
            m_moduleDatabase = moduleDatabase;
            m_dialogService = dialogService;

            m_collectionLock = new object();

            // This registration lets the additions made on the Task.Run thread reach bound views;
            // WPF otherwise expects an ObservableCollection to change only on the UI thread.
            BindingOperations.EnableCollectionSynchronization(PatientViewModels, m_collectionLock);
        }

        /// <summary>
        /// Contains the current pass/fail state of a task across all the <see cref="DRATELIOPatientViewModel"/> in <see cref="PatientsViewModel.PatientViewModels"/>.
        /// If all <see cref="DRATELIOPatientViewModel.ShallBeConverted"/> are true, the value is true. 
        /// If all <see cref="DRATELIOPatientViewModel.ShallBeConverted"/> are false, the value is false. 
        /// If <see cref="DRATELIOPatientViewModel.ShallBeConverted"/> are different, the value is null.
        /// </summary>
        public bool? CheckStateAllPatients
        {
            get
            {
                // Worked example: states true, true, false set anyChecked on the first item, and
                // the third item finds anyChecked already set, so the result is null.
                var anyChecked = false;
                var anyUnchecked = false;
                //return true if all true, false if all false, null if both
                foreach (var patientVM in PatientViewModels)
                {
                    if (patientVM.ShallBeConverted) // is true
                    {
                        if (anyUnchecked) return null;
                        anyChecked = true;
                    }
                    else // is false
                    {
                        if (anyChecked) return null;
                        anyUnchecked = true;
                    }
                }

                // Reached only when all items agree; an empty list returns false because
                // anyChecked never becomes true.
                return anyChecked;
            }
        }

        /// <summary>
        /// True if tests for at least one patient shall be converted.
        /// </summary>
        public bool IsAnyPatientShallBeConverted
        {
            get
            {
                lock (m_collectionLock)
                {
                    return PatientViewModels != null &&
                           PatientViewModels.Any(patientVM => patientVM != null && patientVM.ShallBeConverted);
                }
            }
        }

        /// <summary>
        /// Retrieves the number of <see cref="DRATELIOPatientViewModel"/> in <see cref="PatientViewModels"/>
        /// where <see cref="DRATELIOPatientViewModel.ShallBeConverted"/> is true.
        /// </summary>
        public string NumberPatientsShallBeConverted
        {
            get
            {
                var eable = PatientViewModels;
                // Recounts the whole list on every read and returns the number as text, for
                // example "3".
                return eable?.Count(p => p.ShallBeConverted).ToString();
            }
        }

        /// <summary>
        /// Evaluated lazily, so each enumeration reflects the ShallBeConverted values at that
        /// moment.
        /// </summary>
        public IEnumerable<DRATELIOPatientViewModel> PatientsWhichShallBeConverted =>
            PatientViewModels.Where(patient => patient.ShallBeConverted);

        // ReSharper disable once UnusedMember.Global
        public ICommand CheckAllCommand => new SimpleCommand(InvertCheckState);

        public string WindowHeader => "Patients";

        /// <summary>
        /// FillPatientList is async void, so Select returns before loading finishes and the caller
        /// cannot observe its exceptions.
        /// </summary>
        public void Select()
        {
            SettingsManager.Save<ConverterSettings>();
            PatientViewModels.Clear();
            FillPatientList();
        }

        private Task<bool> CreatePatientViewModelsAsync(string pathDratelioDb)
        {
#pragma warning disable 4014
            // The returned task is deliberately not awaited; the indicator is hidden either below
            // when corrupt records are reported or after the task completes in FillPatientList.
            m_dialogService.ShowProcessingIndicator(ActuatorDBAccess);
#pragma warning restore 4014

            return Task.Run(() =>
            {
                var patientViewModelGenerator = new PatientViewModelGenerator();
                var generatedPatientViewModels = patientViewModelGenerator.Generate(pathDratelioDb, m_moduleDatabase);
                NumberOfCorruptPatients = patientViewModelGenerator.NumberOfCorruptPatients;
                // The indicator is hidden before the error message is shown; FillPatientList hides
                // it again afterwards.
                if (0 < NumberOfCorruptPatients)
                {
                    m_dialogService.HideProcessingIndicator(ActuatorDBAccess);
                    m_dialogService.ShowMessage(string.Format("Find {0} corrupt patient(s)", NumberOfCorruptPatients),
                        "Database Error", PromptButtons.Ok, PromptImage.Error, PromptResponse.None);
                }

                // Still runs on the worker thread, which is why the additions rely on the
                // collection lock.
                return CollectPatientVMs(generatedPatientViewModels);
            });
        }

        private bool CollectPatientVMs(IEnumerable<DRATELIOPatientViewModel> patientViewModels)
        {
            var patsPresent = false;
            foreach (var patientViewModel in patientViewModels)
            {
                // Becomes true on the first item, so an empty sequence returns false and nothing
                // gets ticked.
                patsPresent = true;
                lock (m_collectionLock)
                {
                    PatientViewModels.Add(patientViewModel);
                }

                // Subscribes each patient so that ticking its checkbox refreshes the toggle state
                // and the count.
                patientViewModel.PropertyChanged += PropertyChangedEventHandlerOfPatientViewModel();
            }

            return patsPresent;
        }

        /// <summary>
        /// Fills <see cref="DRATELIOPatientViewModel"/> <see cref="PatientsViewModel.PatientViewModels"/>.
        /// </summary>
        private async void FillPatientList()
        {
            // Reads DbDirPath from ConversionSettings, which is a different settings type from the
            // ConverterSettings saved in Select.
            var dbDirPath = SettingsManager.Get<ConversionSettings>().DbDirPath;

            // When patients were found, the invert ticks them all. For example, all unchecked
            // gives false, which becomes true; a mixed list gives null, which is treated as false
            // and also becomes true.
            try
            {
                if (await CreatePatientViewModelsAsync(dbDirPath))
                {
                    //sets all checkboxes to checked due to no useful information was earlier saved
                    InvertCheckState();
                }
            }
            catch (Exception ex)
            {
                m_dialogService.HideProcessingIndicator(ActuatorDBAccess);
                m_dialogService.ShowMessage(ex.Message, "Database Error", PromptButtons.Ok, PromptImage.Error, PromptResponse.None);
            }
                
            m_dialogService.HideProcessingIndicator(ActuatorDBAccess);

            // Asks WPF to re-query the CanExecute state of commands now that the list and its
            // ticks have changed.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Switches <see cref="PatientsViewModel.CheckStateAllPatients"/> and <see cref="DRATELIOPatientViewModel.ShallBeConverted"/>
        /// of all the <see cref="PatientsViewModel.PatientViewModels"/>.
        /// </summary>
        protected void InvertCheckState()
        {
            // Null and false both give true, so only an all-ticked list is cleared; the invert is
            // applied to every patient.
            var checkedState = !(CheckStateAllPatients ?? false);

            // Each assignment that raises a ShallBeConverted change triggers the handler below, so
            // the toggle and the count are notified once per patient.
            PatientViewModels.ForEach(p => { p.ShallBeConverted = checkedState; });
        }

        /// <summary>
        /// Event handler for property changes of <see cref="DRATELIOPatientViewModel"/>.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEventHandlerOfPatientViewModel()
        {
            return (sender, args) =>
            {
                // Other property changes of a patient are ignored.
                if (nameof(DRATELIOPatientViewModel.ShallBeConverted) == args.PropertyName)
                {
                    OnPropertyChanged(nameof(CheckStateAllPatients));
                    OnPropertyChanged(nameof(NumberPatientsShallBeConverted));
                }
            };
        }
    }
}
