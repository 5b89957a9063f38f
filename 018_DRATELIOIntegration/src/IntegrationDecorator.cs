/*
 * Decorates a database service so that every database it creates gets patient data imported from
 * an integration file. The settings decide the file format (GDT or XML), the directory and the
 * file name. Both create methods go through ApplyIntegration. Import failures there are logged as
 * warnings and the database is still returned. The exception is an unsupported integration type,
 * which is rethrown. HandleIntegration tries the candidate files from GetImportFilePaths in order
 * and stops at the first one that ProcessImportFile accepts. ProcessImportFile stores the parsed
 * document as the database's ExtraData and updates the selected patient from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.DataManagement;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Integration.Gdt;
using DRATELIO.Integration.Xml;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.Settings.Class;
using DRATELIO.TranslationLib;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Settings;

namespace DRATELIO.Integration
{
  public class IntegrationDecorator<T> : IDatabaseService<T>
  {
    /// <summary>
    /// The only GDT record type the import accepts.
    /// </summary>
    private const int m_recordTypeNewExamination = 6302;

    #region Constructors

    /// <summary>
    /// Registers the code-page encodings before any instance reads a GDT file with
    /// Encoding.GetEncoding(0).
    /// </summary>
    static IntegrationDecorator() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    public IntegrationDecorator(IDatabaseService<T> databaseService, IntegrationSettings integrationSettings, ILogger logger = null)
    {
      this.DatabaseService = databaseService;
      this.IntegrationSettings = integrationSettings;
      this.Logger = logger;
    }

    #endregion

    #region Properties

    private IDatabaseService<T> DatabaseService { get; }

    public bool IsAvailable => this.DatabaseService.IsAvailable;

    public Predicate<T> CreateCriterion => this.DatabaseService.CreateCriterion;

    private IntegrationSettings IntegrationSettings { get; }

    private ILogger Logger { get; }

    #endregion

    #region Methods

    public async Task<IModuleDatabase> CreateDatabaseAsync(T arg)
    {
      return this.ApplyIntegration(await this.DatabaseService.CreateDatabaseAsync(arg));
    }

    public IModuleDatabase CreateDatabase(T arg)
    {
      return this.ApplyIntegration(this.DatabaseService.CreateDatabase(arg));
    }

    /// <summary>
    /// Imports the integration file into a created database, logging a failed import; both
    /// CreateDatabase paths end here.
    /// </summary>
    private IModuleDatabase ApplyIntegration(IModuleDatabase database)
    {
      // A null database is passed through without any import attempt.
      if (database == null)
        return null;

      try
      {
        if (this.IntegrationSettings.IntegrationType != IntegrationTypeEnum.None)
          this.HandleIntegration(database);
      }
      catch (FileAccessException exception)
      {
        this.Logger?.LogWarning(
          this.GetType(),
          string.Format(LanguageReader.Instance.GetString(StringIDEnum.StringID239), exception.FileName),
          exception);
      }
      catch (ArgumentOutOfRangeException exception) when (exception.ParamName.ToLower().Contains("integrationtype"))
      {
        // ProcessImportFile throws with the parameter name "IntegrationType". Lowercased, that
        // contains "integrationtype", so an unsupported type escapes instead of being logged.
        throw;
      }
      catch (Exception exception)
      {
        // Logs the configured name plus extension, not the file that failed. With the name "*",
        // the message shows "*" followed by the extension.
        string fileName = this.IntegrationSettings.ImportFileName + this.IntegrationSettings.IntegrationType.ToFileExtension();

        this.Logger?.LogWarning(
          this.GetType(),
          string.Format(LanguageReader.Instance.GetString(StringIDEnum.StringID239), fileName),
          exception);
      }

      return database;
    }

    /// <summary>
    /// ProcessImportFile either returns true or throws, so the first file that imports cleanly ends
    /// the loop. Failures are collected and only the first one is rethrown, and only after every
    /// candidate has failed. If no candidate exists, a FileAccessException is thrown, which
    /// ApplyIntegration logs with its FileName.
    /// </summary>
    private void HandleIntegration(IModuleDatabase database)
    {
      Exception exception = null;
      foreach (string importFilePath in this.GetImportFilePaths())
      {
        try
        {
          if (this.ProcessImportFile(database, importFilePath))
            return;
        }
        catch (Exception tempException)
        {
          exception = exception ?? tempException;
        }
      }
      throw exception ?? new FileAccessException(this.IntegrationSettings.ImportFileName + this.IntegrationSettings.IntegrationType.ToFileExtension());
    }

    private bool ProcessImportFile(IModuleDatabase database, string importFilePath)
    {
      switch (this.IntegrationSettings.IntegrationType)
      {
        case IntegrationTypeEnum.None:
          // Not reached from ApplyIntegration, which skips the None type before this point.
          return true;
        case IntegrationTypeEnum.GDT21:
        {
          // The record-type check runs before patient validation. A file with any other record
          // type is rejected even if its patient data is complete.
          XGdt xGdt = GdtParser.GetXGdtDataFromGdtFile(File.ReadAllLines(importFilePath, Encoding.GetEncoding(0)));
          if (xGdt.RecordType != m_recordTypeNewExamination)
          {
            throw new InvalidDataException($"GDT record type must be '{m_recordTypeNewExamination}'.");
          }

          if (this.IntegrationSettings.ValidatePatientInformation && !xGdt.HasSufficientPatientInformation())
          {
            throw new InvalidDataException($"GDT patient information is not sufficient'.");
          }

          // Location is set before the data is stored as ExtraData, so the stored object carries
          // the file it came from.
          xGdt.Location = importFilePath;
          database.ExtraData = xGdt;
          database.SelectedPatient.UpdateFromXGdt(xGdt);
          return true;
        }
        case IntegrationTypeEnum.XML:
          // The XmlDocument.Load default keeps SetBaseUri, which its Location property relies on.
          database.ExtraData = XmlDocument.Load(importFilePath);
          database.SelectedPatient.UpdateFromXElement(((XmlDocument)database.ExtraData).Root);
          return true;
        default:
          throw new ArgumentOutOfRangeException(nameof(this.IntegrationSettings.IntegrationType));
      }
    }

    /// <summary>
    /// A missing directory throws at once, naming the expected file path. A null, empty or "*" file
    /// name lists every top-level file with the integration extension. Any other name considers
    /// only that one file. Both branches filter by File.Exists, so an absent file yields an empty
    /// sequence, and HandleIntegration then throws.
    /// </summary>
    private IEnumerable<string> GetImportFilePaths()
    {
      string integrationFileExtension = this.IntegrationSettings.IntegrationType.ToFileExtension();

      if (!Directory.Exists(this.IntegrationSettings.ImportDirectory))
        throw new FileAccessException(Path.Combine(this.IntegrationSettings.ImportDirectory, this.IntegrationSettings.ImportFileName + integrationFileExtension));

      try
      {
        switch (this.IntegrationSettings.ImportFileName)
        {
          case null:
          case "":
          case "*":
          {
            return Directory.GetFiles(this.IntegrationSettings.ImportDirectory, "*" + integrationFileExtension, SearchOption.TopDirectoryOnly).Where(File.Exists);
          }
          default:
          {
            return Path.Combine(this.IntegrationSettings.ImportDirectory, this.IntegrationSettings.ImportFileName + integrationFileExtension).ToEnumerable().Where(File.Exists);
          }
        }
      }
      catch (Exception exception)
      {
        // Listing errors are rethrown as FileAccessException carrying the configured name and the
        // original exception.
        throw new FileAccessException(this.IntegrationSettings.ImportFileName + integrationFileExtension, exception);
      }
    }
    #endregion
  }
}
