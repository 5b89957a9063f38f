namespace DRATELIO.ViewModelsLib.Enums
{
    public enum CommandEnum
    {
        Save,
        Print,
        TransferTestData,
        DeleteTestData,
        ToggleStimulusFilter,
        ShowNotes,
        ShowLegend,
        SwitchPatient,
        DeletePatient,
        SaveAndExit,
        CompareTests,
        ChangeDirectory,
        ExportPdf,
        ExportXml,
        UploadPatients,
        DownloadSessions,
        ShowGradesOfHearingLoss
    }
}
