/*
 * A source database that yields its patients already converted to IPatient. Records that fail to
 * convert are skipped and counted.
 */
using System.Collections.Generic;
using SELDAVEX.Common.DatabaseInterface;

namespace DBHandlers.Interfaces
{
    public interface IPatientDb
    {
        IEnumerable<IPatient> GetPatients();

        int NumberOfCorruptPatients { get; }
    }
}
