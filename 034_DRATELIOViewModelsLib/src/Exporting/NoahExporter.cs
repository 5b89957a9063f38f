/*
 * Exports a session by creating a writer for the patient and session through the supplied factory
 * and writing to the target. Failures are logged at error level and rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.ViewModelsLib.Exporting;

public class NoahExporter : ISessionExporter<string>
{
    public NoahExporter(Func<IPatient, ISession, IWriter<string>> writerCreator)
    {
        // A null factory is rejected here, so Export can call it without checking.
        WriterCreator = writerCreator ?? throw new ArgumentNullException(nameof(writerCreator));
    }

    protected Func<IPatient, ISession, IWriter<string>> WriterCreator { get; }

    public virtual bool Export(string target, IPatient patient, ISession session)
    {
        try
        {
            return WriterCreator(patient, session).Write(target);
        }
        catch (Exception ex)
        {
            MessageLogger.Log(LogLevel.Error, this, ex);

            throw;
        }
    }

    public Task<bool> ExportAsync(string target, IPatient patient, ISession session)
    {
        // Runs the same Export on the thread pool; a rethrown exception surfaces when the task is
        // awaited.
        return Task.Run(() => Export(target, patient, session));
    }
}
