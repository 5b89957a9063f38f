/*
 * Lists the commands that view models can raise. The aliases at the end share values with earlier
 * members, so an alias and its target compare equal, and ToString on such a value may return
 * either name. Members get implicit sequential values, so inserting one shifts every later value.
 */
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
        ShowGradesOfHearingLoss,

        // Names used by other parts.
        DownloadPatient,
        LoadPatient,
        StartOae,
        ShowCockpit,
        Unmask,
        ClearMultimeasurementSelection,
        ExportIntegration,
        SELECTED_EXPORT_PDF,
        SELECTED_EXPORT_XML,
        SELECTED_ICON_NONE,

        // Other names of the members above.
        CompareSessions = CompareTests,
        UploadPatient = UploadPatients,
        ShowSessionNotes = ShowNotes,
        ShowHideLegend = ShowLegend,
        ToggleAudiogramLegend = ShowLegend,
        GradeHearingLoss = ShowGradesOfHearingLoss,
        ToggleGradesOfHearingLoss = ShowGradesOfHearingLoss,
        Filtering = ToggleStimulusFilter
    }
}
