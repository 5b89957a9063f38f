/*
 * Extends IDatabase with module-level members: events for session creation and deletion, supported
 * modules as Guid-to-category pairs, read-only and persistence flags, and a lookup from
 * measurement categories to a module Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Enums;

namespace DRATELIO.DataManagement.Interface
{
  public interface IModuleDatabase : IDatabase
  {
    #region Events

    event Action<IGrouping<DateTime, ISession>> SessionCreated;

    event Action<int> SessionDeleted;

    #endregion Events

    #region Properties

    Guid ApplicationGuid { get; }

    IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

    bool IsReadOnly { get; }

    bool IsPersistent { get; }

    bool HasPatientSelector { get; }

    bool DisconnectsOnPatientChange { get; }

    IExtraData<string> ExtraData { get; set; }

    #endregion Properties

    Guid GetModuleGuid(IEnumerable<MeasurementCategory> measurementCategories);

    void ClearCache();
  }
}
