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
    private readonly GdtFile m_gdtFile;

    #endregion

    #region Constructors

    public GdtExporter(
      Func<IExtraData<string>> extraDataProvider,
      Func<IEnumerable<ITestData>> testDataProvider = null,
      string pdfReportFilePath = null)
    {
      IExtraData<string> extraData = extraDataProvider.Invoke();

      this.m_testDataProvider = testDataProvider;
      this.m_pdfReportFilePath = pdfReportFilePath;
      this.m_gdtFile = new GdtFile(extraData?.Version ?? XGdt.Version21, extraData?.Format?.ToString() ?? ((int) GdtFileFormatEnum.CP437).ToString());
    }

    #endregion

    #region Methods

    public bool Export(string target, IPatient patient, ISession session)
    {
      this.m_gdtFile.AddOrSetPatientData(patient);
      this.m_gdtFile.AddOrSetData("ProcedureId", "AUDI00", false);
      this.m_gdtFile.AddOrSetData("DateOfSession", session.CreateDate);
      this.m_gdtFile.AddOrSetData("TimeOfSession", $"{session.CreateDate:HHmmss}", false);
      this.m_gdtFile.AddOrSetData("Examiner", session.ScreenerName, false);
      string comment = session.Description.ToFlowDocument().GetRawText(true);
      this.m_gdtFile.AddOrSetData("Comment", comment, false);
      if (!string.IsNullOrEmpty(this.m_pdfReportFilePath))
      {
        this.m_gdtFile.AddOrSetPdfReportInfo(this.m_pdfReportFilePath);
      }

      IEnumerable<IAudiometryMeasurements> audiometryMeasurementsEnumerable =
        (this.m_testDataProvider?.Invoke() ?? Enumerable.Empty<ITestData>())
          .Select(t => t.Get<IAudiometryMeasurements>())
          .Where(a => a?.HasThresholds == true);

      foreach (IAudiometryMeasurements audiometryMeasurements in audiometryMeasurementsEnumerable)
      {
        var tonesGrouped = audiometryMeasurements.ToneAudiometries.GroupBy(
          t => (t.ConductionTypes, t.Condition.GetValueOrDefault(), t.MeasurementType));
        foreach (IGrouping<(ConductionTypes ConductionType,
          ConditionEnum Condition,
          SubMeasurementTypesEnum MeasurementType), Tone> tones in tonesGrouped)
        {
          this.m_gdtFile.AddAudiometrieMeasurements(tones.ToArray(), audiometryMeasurements.HasAutomaticToneAudiometry);
        }
      }

      bool result = this.m_gdtFile.Save(target);

      return result;
    }

    public Task<bool> ExportAsync(string target, IPatient patient, ISession session) => Task.Run(() => this.Export(target, patient, session));
    #endregion
  }
}
