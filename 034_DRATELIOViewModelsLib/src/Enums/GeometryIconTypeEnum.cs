/*
 * Names the vector icons used for menus, settings pages, integration choices and other buttons.
 * Members get implicit sequential values, so inserting one shifts every later value.
 */
namespace DRATELIO.ViewModelsLib.Enums
{
    public enum GeometryIconTypeEnum
    {
        /// <summary>
        /// None is zero, so it is the default value of an unset field of this type.
        /// </summary>
        None,
        Unknown,

        //Menu icons
        Info,
        Patient,
        SessionList,
        Settings,
        AudiometrySettings,
        BasicSettings,
        ReportSettings,
        ExportSettings,
        IntegrationSettings,
       
        //other icons
        Facility,
        Add,
        Edit,
        TrashCan,
        Visible,
        Invisible,
        TableMode,
        OneAudiogramMode,
        TwoAudiogramMode,
        ChevronRight,
        CrossSlim,
        Help,
        History,
        Search,
        Undo,

        //Integration
        NoIntegration,
        GdtIntegration,
        XmlIntegration,
        UploadPatients,

        //Feedback
        Feedback,

        Bluetooth,
        Synchronize,

        // Names used by other parts.
        Database,
        GENERAL_DATA_SETTINGS,
        DIALOG_USER_SENTIMENT_OK,
        Debug,
        Custom,

        // Other names of the members above.
        Integration = IntegrationSettings
    }
}
