/*
 * Null-object implementation of IModuleDatabase that stands in when no real database is available.
 * Queries return empty sequences, null, false, zero counts or Guid.Empty, and writes through the
 * indexer are discarded. The private constructor and the Instance property mean all callers share
 * one object. A few settable auto-properties do keep what is assigned to them, so such state set
 * through Instance is seen by every other user of Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;

namespace DRATELIO.DataManagement.Class
{
  public class NullDatabase : IModuleDatabase
  {
    public event Action<int, int> PatientChanged;
    public event Action<int> ExaminerChanged;
    public event Action<int> SessionChanged;
    public event Action<bool> LogonStatusChanged;
    public event Action<ConnectionStatus> ConnectionStatusChanged;
    public event Action PrepareSwitchPatient;
    public event Action<IGrouping<DateTime, ISession>> SessionCreated;
    public event Action<int> SessionDeleted;

    /// <summary>
    /// Stays null until Instance is first read.
    /// </summary>
    private static NullDatabase m_instance;

    private NullDatabase()
    {
    }

    /// <summary>
    /// The ?? assignment creates the object on the first read; every later read returns that same
    /// object.
    /// </summary>
    public static IModuleDatabase Instance => m_instance ?? (m_instance = new NullDatabase());

    /// <summary>
    /// Ignores propertyName entirely: get returns null and set drops the value, matching
    /// PropertyExists returning false and PropertyNames being empty.
    /// </summary>
    public object this[string propertyName]
    {
      get => null;
      set { }
    }

    public IEnumerable<string> PropertyNames { get; } = Enumerable.Empty<string>();

    /// <summary>
    /// Underfined is the enum member's own spelling.
    /// </summary>
    public DatabaseType DatabaseType => DatabaseType.Underfined;

    public bool IsConnected { get; }

    public ConnectionError ConnectionError { get; }

    /// <summary>
    /// Unlike the get-only members, these settable auto-properties keep assigned values on the
    /// shared instance.
    /// </summary>
    public bool HasData { get; set; }

    public bool AllowSwitchPatient { get; set; }

    public bool AllowSwitchPatientServiceSide { get; }

    public bool LockEvents { get; set; }

    public IPatient SelectedPatient { get; set; }

    public IClinic SelectedClinic { get; }

    public ISession SelectedSession { get; }

    public IExaminer SelectedExaminer { get; }

    public Guid ApplicationGuid { get; }

    public bool IsReadOnly => true;

    public bool IsPersistent { get; }

    public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; } = Enumerable.Empty<KeyValuePair<Guid, MeasurementCategory>>();

    public bool HasPatientSelector { get; }

    public bool DisconnectsOnPatientChange => false;

    public IExtraData<string> ExtraData { get; set; }

    public bool PropertyExists(string propertyName) => false;

    public Type GetPropertyType(string propertyName) => null;

    public IEnumerable<T> Find<T>(
      string searchCriteria,
      int skip,
      int take,
      out int count,
      Expression<Func<T, object>> sortProperty = null,
      bool ascending = true,
      bool searchOnSortProperty = false)
    {
      // The out parameter must be set; a count of 0 agrees with the empty result, so paging
      // callers find no items.
      count = 0;
      return Enumerable.Empty<T>();
    }

    public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count)
    {
      count = 0;
      return Enumerable.Empty<T>();
    }

    public IEnumerable<T> Find<T>(string searchCriteria) => Enumerable.Empty<T>();

    /// <summary>
    /// With the class constraint, default is null, so callers get null rather than an exception.
    /// </summary>
    public T GetInterface<T>() where T : class => default;

    public T GetInstance<T>() where T : class => default;

    public bool ShowPatientSelector() => false;

    public void Disconnect()
    {
      // Nothing to do in disconnect.
    }

    /// <summary>
    /// Returns Guid.Empty whatever categories are passed, including an empty or null sequence.
    /// </summary>
    public Guid GetModuleGuid(IEnumerable<MeasurementCategory> measurementCategories) => Guid.Empty;

    public void ClearCache()
    {
      // Do nothing...
    }
  }
}
