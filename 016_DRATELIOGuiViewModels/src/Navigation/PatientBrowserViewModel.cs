/*
 * Searches patients as the search term changes and offers the matches for selection. Setting
 * SearchTerm starts an update without waiting for it. Each update cancels the previous update's
 * token, clears the suggestions, and fills them from the derived class's GetSuggestedPatientsAsync
 * only if its own token was not cancelled in the meantime. Hiding the view cancels any pending
 * search and empties the list. The commands stay NullCommand until a derived class assigns real
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// Finds patients by a search term and lets the user select one. Each new search term cancels
    /// the search before it and replaces the suggested patients.
    /// </summary>
    public abstract class PatientBrowserViewModel<TPatient, TMatch> : GuiItemViewModel, IPatientFinder<TMatch>, IPatientSelector<TPatient>
    {
        /// <summary>
        /// Protected so derived classes can read the term directly; writing it here does not start
        /// a search.
        /// </summary>
        protected string m_searchTerm;

        /// <summary>
        /// Belongs to the most recent search; each new search cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        public abstract event Action<bool> PatientFound;

        public abstract event Action<TPatient> PatientSelected;

        public ICommand SearchPatientCommand { get; protected set; } = NullCommand.Instance;

        public ICommand SelectPatientCommand { get; protected set; } = NullCommand.Instance;

        public ICommand DeselectPatientCommand { get; protected set; } = NullCommand.Instance;

        public ObservableCollection<TMatch> SuggestedPatients { get; } = new ObservableCollection<TMatch>();

        public string SearchTerm
        {
            get => m_searchTerm;
            set
            {
                // Setting the same term again returns early, so rebinding an unchanged text does
                // not restart the search.
                if (value == m_searchTerm)
                {
                    return;
                }

                m_searchTerm = value;
                OnPropertyChanged(nameof(SearchTerm));
                UpdateSuggestedPatientsAsync(value).FireAndForgetSafeAsync(MessageLogger.Instance);
            }
        }

        protected abstract Task<IEnumerable<TMatch>> GetSuggestedPatientsAsync(string searchTerm, CancellationToken ct);

        protected override void OnIsVisibleChanged()
        {
            if (!IsVisible)
            {
                m_cancellationTokenSource?.Cancel();
                SuggestedPatients.Clear();
                // Only the notification is raised again; m_searchTerm keeps its value.
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        private async Task UpdateSuggestedPatientsAsync(string searchTerm)
        {
            m_cancellationTokenSource?.Cancel();
            // The local copy pins this search's own source, so the checks below still refer to
            // this search after a newer one has replaced the field.
            var cancellationTokenSource = m_cancellationTokenSource = new CancellationTokenSource();

            // The list is cleared before the whitespace check, so an empty or blank term leaves no
            // stale suggestions.
            SuggestedPatients.Clear();
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                return;
            }

            IEnumerable<TMatch> patients;
            try
            {
                patients = await GetSuggestedPatientsAsync(searchTerm, cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            // This catches implementations that finish normally despite cancellation. Example:
            // "ab" is typed, then "abc"; if the "ab" results arrive after "abc" has cancelled
            // their source, they are discarded.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            foreach (var patient in patients)
            {
                SuggestedPatients.Add(patient);
            }
        }
    }
}
