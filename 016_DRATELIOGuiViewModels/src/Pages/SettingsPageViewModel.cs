using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.GuiViewModels.Commands;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.Settings.AllUsers;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// A page of the settings menu. It edits a copy of its settings; Save copies the page's values
    /// into the settings of the settings manager and stores them, Undo reads them back. Errors are
    /// kept per property name.
    /// </summary>
    public abstract class SettingsPageViewModel : MenuItemViewModel, IPageViewModel, INotifyDataErrorInfo
    {
        /// <summary>
        /// The longest path (with the file name) that the file system accepts.
        /// </summary>
        private const int m_maxPathLength = 259;

        protected readonly Dictionary<string, List<string>> m_propertyErrors = new Dictionary<string, List<string>>();
        private bool m_isModified;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public abstract string Title { get; }

        public abstract int SortIndex { get; set; }

        public CommandViewModelCollection<CommandEnum> CommandViewModels { get; } = new CommandViewModelCollection<CommandEnum>();

        public bool IsModified
        {
            get => m_isModified;
            protected set
            {
                if (m_isModified == value)
                {
                    return;
                }

                m_isModified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        public bool IsSavingAsync => false;

        public IPrintingService PrintingService => null;

        public virtual bool HasErrors => m_propertyErrors.Any();

        /// <summary>
        /// The settings (name, value) that the last Save changed.
        /// </summary>
        public List<Tuple<string, string>> LastChanges { get; } = new List<Tuple<string, string>>();

        /// <summary>
        /// Called after the settings were saved.
        /// </summary>
        public Action SettingsSavedAction { get; protected set; }

        public IEnumerable GetErrors(string propertyName) =>
            propertyName != null && m_propertyErrors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<string>();

        public virtual void UpdateFrom(PatientViewModel patientViewModel)
        {
        }

        public void MakeCurrent()
        {
            if (!IsModified)
            {
                Undo();
            }
        }

        public void Undo()
        {
            RestoreSettings();
            IsModified = false;
        }

        public void Save()
        {
            if (!UpdateSettings())
            {
                return;
            }

            SettingsManager.Save<ModuleSettings>();
            IsModified = false;
            SettingsSavedAction?.Invoke();
        }

        public void StopCommandProcessing() => CommandViewModels.StopProcessing();

        public void RestartCommandProcessing() => CommandViewModels.RestartProccessing();

        /// <summary>
        /// Copies the settings of the settings manager into the page.
        /// </summary>
        protected abstract void RestoreSettings();

        /// <summary>
        /// Copies the page into the settings of the settings manager; false when nothing is to be stored.
        /// </summary>
        protected abstract bool UpdateSettings();

        protected void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            OnPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Checks that the directory exists, creating it when it is missing; records an error for the
        /// property otherwise.
        /// </summary>
        protected bool VerifyDirectory(string directory, string propertyName)
        {
            try
            {
                if (directory.IsRootedFilePath() && directory.IsValidFilePath())
                {
                    Directory.CreateDirectory(directory);
                    return true;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                MessageLogger.Instance.LogError(GetType(), $"Cannot use the directory {directory}.", e);
            }

            AddError(propertyName, LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_INVALIDPATH));
            return false;
        }

        /// <summary>
        /// Checks that the file name (with its extension) is valid and that the path in the directory
        /// is not too long; records an error for the file name or the directory property otherwise.
        /// </summary>
        protected bool VerifyFilePath(string directory, string fileName, string extension, string directoryPropertyName, string fileNamePropertyName)
        {
            if (!(fileName + extension).IsValidFileName())
            {
                AddError(fileNamePropertyName, LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_INVALIDPATH));
                return false;
            }

            if (Path.Combine(directory, fileName + extension).Length > m_maxPathLength)
            {
                AddError(directoryPropertyName, LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SETTINGS_ERROR_INVALIDPATH));
                return false;
            }

            return true;
        }

        private void AddError(string propertyName, string error)
        {
            if (!m_propertyErrors.TryGetValue(propertyName, out var errors))
            {
                m_propertyErrors[propertyName] = errors = new List<string>();
            }

            if (!errors.Contains(error))
            {
                errors.Add(error);
            }

            RaiseErrorsChanged(propertyName);
        }
    }
}
