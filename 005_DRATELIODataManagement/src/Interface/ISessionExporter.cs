/*
 * Exports one patient's session to a target of type U. U is contravariant, so an exporter for a
 * base type also serves derived targets.
 */
using System.Threading.Tasks;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.DataManagement.Interface
{
  public interface ISessionExporter<in U>
  {
    bool Export(U target, IPatient patient, ISession session);

    Task<bool> ExportAsync(U target, IPatient patient, ISession session);
  }
}
