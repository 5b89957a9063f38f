/*
 * A patient database as a module sees it: the selected patient, clinic, session and examiner, a
 * paged text search, a factory for new patients and the host's notifications. HasData can only be
 * set: the module tells the host that it holds unsaved data.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    public interface IDatabase : IPropertyCollection
    {
        event Action<int, int> PatientChanged;

        event Action<int> ExaminerChanged;

        event Action<int> SessionChanged;

        event Action<bool> LogonStatusChanged;

        event Action<ConnectionStatus> ConnectionStatusChanged;

        event Action PrepareSwitchPatient;

        DatabaseType DatabaseType { get; }

        bool IsConnected { get; }

        ConnectionError ConnectionError { get; }

        bool HasData { set; }

        bool AllowSwitchPatient { get; set; }

        bool AllowSwitchPatientServiceSide { get; }

        bool LockEvents { get; set; }

        IPatient SelectedPatient { get; set; }

        IClinic SelectedClinic { get; }

        ISession SelectedSession { get; }

        IExaminer SelectedExaminer { get; }

        IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count, Expression<Func<T, object>> sortProperty, bool ascending = true, bool searchOnSortProperty = false);

        IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count);

        IEnumerable<T> Find<T>(string searchCriteria);

        T GetInterface<T>() where T : class;

        T GetInstance<T>() where T : class;

        bool ShowPatientSelector();

        void Disconnect();
    }
}
