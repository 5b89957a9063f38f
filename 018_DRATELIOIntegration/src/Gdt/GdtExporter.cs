/*
 * Builds a GDT file from a patient, a session and optional test data, then saves it to a target
 * path. The constructor fixes the GDT version and format once from the extra data, falling back to
 * XGdt.Version21 and the CP437 enum value. Export writes the patient and session header fields and
 * the optional PDF report info. It then adds tones grouped per audiometry measurement set that has
 * thresholds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Integration.Gdt
{
  public class GdtExporter : ISessionExporter<string>
  {
    #region Members

    private readonly Func<IEnumerable<ITestData>> m_testDataProvider;
    private readonly string m_pdfReportFilePath;
    private readonly Version m_gdtVersion;
    private readonly string m_gdtFormat;

    #endregion

    #region Constructors

    /// <summary>
    /// extraDataProvider is invoked right away and must not be null. The object it returns may be
    /// null, in which case the defaults apply.
    /// </summary>
    public GdtExporter(
      Func<IExtraData<string>> extraDataProvider,
      Func<IEnumerable<ITestData>> testDataProvider = null,
      string pdfReportFilePath = null)
    {
      IExtraData<string> extraData = extraDataProvider.Invoke();

      this.m_testDataProvider = testDataProvider;
      this.m_pdfReportFilePath = pdfReportFilePath;
      this.m_gdtVersion = extraData?.Version ?? XGdt.Version21;
      // The format is kept as the enum's integer written as a string.
      this.m_gdtFormat = extraData?.Format?.ToString() ?? ((int) GdtFileFormatEnum.CP437).ToString();
    }

    #endregion

    #region Methods

    public bool Export(string target, IPatient patient, ISession session)
    {
      GdtFile gdtFile = new GdtFile(this.m_gdtVersion, this.m_gdtFormat);
      gdtFile.AddOrSetPatientData(patient);
      gdtFile.AddOrSetData("ProcedureId", "AUDI00", false);
      gdtFile.AddOrSetData("DateOfSession", session.CreateDate);
      // The time is written as HHmmss, so 14:05:09 becomes "140509".
      gdtFile.AddOrSetData("TimeOfSession", $"{session.CreateDate:HHmmss}", false);
      gdtFile.AddOrSetData("Examiner", session.ScreenerName, false);
      string comment = session.Description.ToFlowDocument().GetRawText(true);
      gdtFile.AddOrSetData("Comment", comment, false);
      if (!string.IsNullOrEmpty(this.m_pdfReportFilePath))
      {
        gdtFile.AddOrSetPdfReportInfo(this.m_pdfReportFilePath);
      }

      // A missing provider yields no measurements. Entries whose IAudiometryMeasurements is null
      // or has no thresholds are dropped.
      IEnumerable<IAudiometryMeasurements> audiometryMeasurementsEnumerable =
        (this.m_testDataProvider?.Invoke() ?? Enumerable.Empty<ITestData>())
          .Select(t => t.Get<IAudiometryMeasurements>())
          .Where(a => a?.HasThresholds == true);

      foreach (IAudiometryMeasurements audiometryMeasurements in audiometryMeasurementsEnumerable)
      {
        // Tones are grouped by conduction type, condition (null becomes the enum default) and
        // measurement type. Each group is added in one call.
        var tonesGrouped = audiometryMeasurements.ToneAudiometries.GroupBy(
          t => (t.ConductionTypes, t.Condition.GetValueOrDefault(), t.MeasurementType));
        foreach (IGrouping<(ConductionTypes ConductionType,
          ConditionEnum Condition,
          SubMeasurementTypesEnum MeasurementType), Tone> tones in tonesGrouped)
        {
          gdtFile.AddAudiometrieMeasurements(tones.ToArray(), audiometryMeasurements.HasAutomaticToneAudiometry);
        }
      }

      bool result = gdtFile.Save(target);

      return result;
    }

    /// <summary>
    /// Runs the synchronous Export on the thread pool.
    /// </summary>
    public Task<bool> ExportAsync(string target, IPatient patient, ISession session) => Task.Run(() => this.Export(target, patient, session));
    #endregion
  }
}
