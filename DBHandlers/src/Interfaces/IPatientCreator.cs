/*
 * Creates an empty patient in the target database for a patient read from a source database. The
 * converters implement it; the source readers call it once per source patient and then copy the
 * source fields onto the result.
 */
using SELDAVEX.Common.DatabaseInterface;

namespace DBHandlers.Interfaces
{
    public interface IPatientCreator
    {
        IPatient Create(string patientId, string alternateId);

        IPatient Create(string patientId);
    }
}
