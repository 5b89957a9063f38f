using System.Windows.Input;
using DRATELIO.DataManagement.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// A database patient that matches a search term, offered with the command that picks it.
    /// </summary>
    public class MatchedPatientViewModel : PatientViewModel
    {
        public MatchedPatientViewModel(IPatient patient, IModuleDatabase database, ICommand command, string searchTerm)
            : base(patient, database, null)
        {
            Command = command;
            SearchTerm = searchTerm;
        }

        /// <summary>
        /// Executed with this patient as parameter.
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// The term that the patient matched.
        /// </summary>
        public string SearchTerm { get; }
    }
}
