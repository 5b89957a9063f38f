/*
 * Coordinates the main window. It switches between the settings, patient-selection and conversion
 * views, and drives one button whose meaning moves from Convert to Cancel to Exit. The constructor
 * wires global exception logging plus an error dialog for unhandled exceptions, and creates the
 * three view models. It also gives ConvertViewModel a callback that switches the button to Exit
 * and disconnects the database once the results are ready. Pressing Convert locks navigation,
 * shows the conversion view and starts saving the checked patients; pressing the button again
 * during the run cancels.
 */
using DBConverter.Interfaces;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.SybeNo.Wpf;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DBConverter.Class;
using DBConverter.Enums;
using ExceptionHandler = DRATELIO.SybeNo.Wpf.ExceptionHandler;

namespace DBConverter.ViewModels
{
    public class MainWindowViewModel : BaseViewModel, IDisposable
    {
        private readonly ConvertViewModel m_convertViewModel;
        private readonly SettingsViewModel m_settingsViewModel;
        private ISelectable m_selectedViewModel;
        private string m_multiFunctionButtonText;

        /// <summary>
        /// The member names double as the button caption through ToString.
        /// </summary>
        private enum MultiFunctionButtonEnum
        {
            Convert,
            Cancel,
            Exit
        }

        private MultiFunctionButtonEnum m_currentFunctionButton;
        private readonly PatientsViewModel m_patientsViewModel;
        private readonly IModuleDatabase m_moduleDatabase;

        public MessageBoxViewModel OverlayMessageBox { get; } = new MessageBoxViewModel();

        public MainWindowViewModel(IModuleDatabase moduleDatabase, IDialogService dialogService)
        {
            m_moduleDatabase = moduleDatabase;

            // Exceptions from the app domain, the dispatcher and unobserved tasks all go to
            // LogException. The ExceptionUnhandled handler then shows an error dialog, which
            // requires the dialog service to also implement IMessageDialogService, since the
            // handler casts to it.
            ExceptionHandler.ActivateUnhandledExceptionLogging(LogException);
            ExceptionHandler.ActivateDispatcherUnhandledExceptionLogging(LogException);
            ExceptionHandler.ActivateUnobservedTaskExceptionLogging(LogException);
            ExceptionHandler.ActivateEventRaising();
            ExceptionHandler.ExceptionUnhandled += (sender, exception) =>
            {
                ((IMessageDialogService) dialogService).ShowMessage(exception.Message, "Conversion is incomplete!",
                    PromptButtons.Ok, PromptImage.Error, PromptResponse.None);
            };

            m_settingsViewModel = new SettingsViewModel(dialogService);
            m_patientsViewModel = new PatientsViewModel(moduleDatabase, dialogService);
            // Runs after the results are prepared; the database may be null, hence ?.Disconnect.
            m_convertViewModel = new ConvertViewModel(() =>
            {
                CurrentFunctionButton = MultiFunctionButtonEnum.Exit;
                m_moduleDatabase?.Disconnect();
            });

            // The settings view is shown first, because the patients view is only reachable once
            // the path settings validate.
            SelectedViewModel = m_settingsViewModel;
            CurrentFunctionButton = MultiFunctionButtonEnum.Convert;
            LanguageReader.Instance?.SetLanguage(LanguageEnum.English);
        }

        public string ModuleName => ApplicationInfo.FriendlyName;

        public string ModuleTitle => ModuleName + " v" + ApplicationInfo.SoftwareVersion;

        public ICommand OpenSettingsViewCommand
            => new SimpleCommand(() => { SelectedViewModel = m_settingsViewModel; }, "Settings");

        /// <summary>
        /// Enabled only while the path characters are valid; on execution the path is validated
        /// again before switching views.
        /// </summary>
        public ICommand OpenPatientsViewCommand =>
            new SimpleCommand(() => m_settingsViewModel.AreValidPathChars, OpenPatientsView, "Patients");

        /// <summary>
        /// Assigning the view already shown does nothing, so Select is not called twice for it.
        /// </summary>
        public ISelectable SelectedViewModel
        {
            get => m_selectedViewModel;
            set
            {
                if (value == m_selectedViewModel) return;
                m_selectedViewModel = value;
                m_selectedViewModel.Select();
                OnPropertyChanged();
            }
        }

        private bool m_controlVisibility = true;

        /// <summary>
        /// Cleared when a conversion starts and never set back to true in this class.
        /// </summary>
        public bool IsNavigationAllowed
        {
            get => m_controlVisibility;
            private set
            {
                m_controlVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter updates the caption on every assignment, with no equality check.
        /// </summary>
        private MultiFunctionButtonEnum CurrentFunctionButton
        {
            get => m_currentFunctionButton;
            set
            {
                m_currentFunctionButton = value;
                MultiFunctionButtonText = value.ToString();
            }
        }

        public string MultiFunctionButtonText
        {
            get => m_multiFunctionButtonText;
            set
            {
                m_multiFunctionButtonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Enablement comes from IsMultiFunctionButtonEnabled; the action depends on the current
        /// state of the button.
        /// </summary>
        public ICommand MultiFunctionButtonCommand
            => new SimpleCommand(() => IsMultiFunctionButtonEnabled, () =>
                {
                    switch (CurrentFunctionButton)
                    {
                        case MultiFunctionButtonEnum.Convert:
                            StartConversion(m_patientsViewModel.NumberOfCorruptPatients);
                            break;
                        case MultiFunctionButtonEnum.Cancel:
                            m_convertViewModel.StartCancel();
                            break;
                        case MultiFunctionButtonEnum.Exit:
                            Application.Current.MainWindow?.Close();
                            break;
                    }
                }, "");

        /// <summary>
        /// Convert needs at least one checked patient, while Cancel and Exit are always enabled.
        /// </summary>
        public bool IsMultiFunctionButtonEnabled
            => m_patientsViewModel.IsAnyPatientShallBeConverted ||
               MultiFunctionButtonEnum.Cancel == CurrentFunctionButton ||
               MultiFunctionButtonEnum.Exit == CurrentFunctionButton;

        /// <summary>
        /// Failures while logging are swallowed so the exception handler itself never throws.
        /// </summary>
        private void LogException(Exception ex)
        {
            try
            {
                MessageLogger.Log(LogLevel.Fatal, Application.Current, ex);
            }
            catch (Exception)
            {
            }
        }

        private void OpenPatientsView()
        {
            if (!m_settingsViewModel.ValidatePath()) return;
            SelectedViewModel = m_patientsViewModel;
        }

        /// <summary>
        /// The button becomes Cancel before the save starts, and the save returns to this method at
        /// its first await, so a press during the run cancels it. ToList takes a snapshot of the
        /// current selection.
        /// </summary>
        private void StartConversion(int numberOfCorruptPatients)
        {
            IsNavigationAllowed = false;
            IsNavigationAllowed = false;
            CurrentFunctionButton = MultiFunctionButtonEnum.Cancel;
            SelectedViewModel = m_convertViewModel;
            m_convertViewModel.SaveCheckedPatientsInDatabase(m_patientsViewModel.PatientsWhichShallBeConverted.ToList(),
                numberOfCorruptPatients);
        }

        /// <summary>
        /// Disposal only deactivates the overlay message box.
        /// </summary>
        public void Dispose()
        {
            OverlayMessageBox.Deactivate();
        }
    }
}
