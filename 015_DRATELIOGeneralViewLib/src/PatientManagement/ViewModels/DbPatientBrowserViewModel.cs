/*
 * Supplies patients from a module database to a patient browser. It offers a search by unique id
 * that reports only whether the record exists, and suggestions for a typed search term. Select and
 * deselect commands hide the browser and report the choice. Results go out through the
 * PatientFound and PatientSelected events, and each suggestion carries SelectPatientCommand, so
 * picking one runs the select path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
    public class DbPatientBrowserViewModel : PatientBrowserViewModel<IPatient, MatchedPatientViewModel>
    {
        private readonly IModuleDatabase m_database;

        public override event Action<bool> PatientFound;

        public override event Action<IPatient> PatientSelected;

        public DbPatientBrowserViewModel(IModuleDatabase database)
        {
            m_database = database ?? throw new ArgumentNullException("database");
            SearchPatientCommand = new ParameterCommand<Guid>(delegate(Guid uniqueId)
            {
                Task.Run(delegate
                {
                    try
                    {
                        // This runs on a thread-pool thread, so PatientFound handlers run there
                        // too. If SearchPatient throws, the error is logged and PatientFound is
                        // not raised at all.
                        this.PatientFound?.Invoke(m_database.SearchPatient(uniqueId) != null);
                    }
                    catch (Exception ex)
                    {
                        MessageLogger.Log(LogLevel.Error, this, ex);
                    }
                });
            }, LanguageReader.Instance.GetString(StringIDEnum.LocIDGeneralSearchPatientCommand, false));
            SelectPatientCommand = new ParameterCommand<PatientViewModel>(delegate(PatientViewModel p)
            {
                // The search term is cleared and the browser hidden before the event is raised, so
                // handlers see the browser already closed.
                m_searchTerm = null;
                base.IsVisible = false;
                this.PatientSelected?.Invoke(p.Model);
            }, null);
            DeselectPatientCommand = new SimpleCommand(delegate
            {
                m_searchTerm = null;
                base.IsVisible = false;
                // Null tells subscribers that no patient is chosen.
                this.PatientSelected?.Invoke(null);
            }, LanguageReader.Instance.GetString(StringIDEnum.LocIDGeneralDeselectPatientCommand, false));
        }

        protected override async Task<IEnumerable<MatchedPatientViewModel>> GetSuggestedPatientsAsync(string searchTerm, CancellationToken ct)
        {
            List<MatchedPatientViewModel> suggestedPatients = new List<MatchedPatientViewModel>();
            // Results are sorted newest update first (UpdateDate, descending), and the count
            // output is discarded. If ct is already cancelled, Task.Run never starts the query and
            // the await throws.
            IEnumerable<IPatient> patients = await Task.Run(() => m_database.Find<IPatient>(searchTerm, 0, 6, out var _, (IPatient p) => (object)p.UpdateDate, ascending: false, searchOnSortProperty: false), ct);
            foreach (IPatient patient in patients.Where((IPatient p) => p.MatchesSearchTerm(searchTerm)))
            {
                // Cancellation is checked for each match, and a cancelled call returns an empty
                // sequence rather than a partial list.
                if (ct.IsCancellationRequested)
                {
                    return Enumerable.Empty<MatchedPatientViewModel>();
                }
                suggestedPatients.Add(new MatchedPatientViewModel(patient, m_database, SelectPatientCommand, searchTerm));
            }
            return suggestedPatients;
        }
    }
}
