namespace DRATELIO.Common.TestData.FileIntegration;

using System.Threading.Tasks;
using DRATELIO.Common.TestData.FileIntegration.Models;

/// <summary>
/// Interface to describe the session exporter base definition.
/// </summary>
public interface ISessionExporter
{
    /// <summary>
    /// Exports a <see cref="IntegrationSession"/> with all the necessary patient data.
    /// </summary>
    /// <param name="target">The target file path.</param>
    /// <param name="patient">The patient to use for the export.</param>
    /// <param name="session">The session to use for the export.</param>
    /// <returns>True if the export was successful; otherwise false.</returns>
    bool Export(string target, IntegrationPatient patient, IntegrationSession session);

    /// <summary>
    /// Exports a <see cref="IntegrationSession"/> with all the necessary patient data.
    /// </summary>
    /// <param name="target">The target file path.</param>
    /// <param name="patient">The patient to use for the export.</param>
    /// <param name="session">The session to use for the export.</param>
    /// <returns>True if the export was successful; otherwise false.</returns>
    Task<bool> ExportAsync(string target, IntegrationPatient patient, IntegrationSession session);
}
