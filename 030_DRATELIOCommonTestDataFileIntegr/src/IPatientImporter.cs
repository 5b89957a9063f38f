namespace DRATELIO.Common.TestData.FileIntegration;

/// <summary>
/// Interface to describe the patient importer base definition.
/// </summary>
/// <typeparam name="T">Covariant type of the import model.</typeparam>
public interface IPatientImporter<out T>
{
    /// <summary>
    /// Parse import file to a patient instance.
    /// </summary>
    /// <param name="importFilePath">The import file path.</param>
    /// <returns>A patient instance or null if import failed.</returns>
    T? ImportFromFile(string importFilePath);

    /// <summary>
    /// Parse import content to a patient instance.
    /// </summary>
    /// <param name="importFileContent">The import file content.</param>
    /// <returns>A patient instance or null if import failed.</returns>
    T? ImportFromContent(string importFileContent);
}
