namespace DRATELIO.TranslationLib
{
    public enum StringIDEnum
    {
        None = 0,



        Common_AblbTest = 1,
        Common_MlbTest,
        Common_Amplitude,
        Common_ToneAudiometry,
        Common_SpeechAudiometry,
        Common_FreiburgerTest,
        Common_SisiTest,
        Common_ToneDecayTest,
        Common_LangenbeckTest,
        Common_AcousticReflexes,
        Common_AcousticReflexesCompensated,
        Common_AcousticReflexesUncompensated,
        Common_AcousticReflexesOnly,
        Common_AcousticReflexesInclFreq,
        Common_Compliance,
        Common_Contra,
        Common_Decay,
        Common_DeviceType,
        Common_DeviceOrderAndNumbers,
        Common_EarSideRepresentation,
        Common_ETF1,
        Common_ETF2,
        Common_Frequency,
        Common_Gradient,
        Common_Ipsi,
        Common_LeftEar,
        Common_LeftAndRightEar,
        Common_BothEars,
        Common_Binaural,
        Common_Level,
        Common_HearingLevel,
        Common_SoundPressureLevel,
        Common_Comprehensibility,
        Common_SpeechLevel,
        Common_DiscriminationLoss,
        Common_NormativeBox,
        Common_PassCriterion,
        Common_Stimulus,
        Common_Pulsed,
        Common_Steady,
        Common_Pressure,
        Common_ReflexDecay,
        Common_RightEar,
        Common_Result,
        Common_TestDuration,
        Common_Tympanogram,
        Common_Tympanometry,
        Common_TympanometryCompensated,
        Common_TympanometryUncompensated,
        Common_StartPressure,
        Common_StopPressure,
        Common_TableModeView,
        Common_Tymp,
        Common_AndReflex,
        Common_Volume,
        Common_Duration,
        Common_Time,
        Common_Sessions,
        Common_Device,
        Common_SerialNumber,
        Common_ProbeSerialNumber,
        Common_SerialNumberAndProbe,
        Common_CalibrationDate,
        Common_Examiner,
        Common_Signature,
        Common_FacilityInfo,
        Common_UseImageOnly,
        Common_Name,
        Common_ContactInfo,
        Common_Notes,
        Common_AllPictures,
        Common_AllFiles,
        Common_MiscellaneousInformation,
        Common_Add,
        Common_Delete,
        Common_Language,
        Common_NoDeviceConnected,
        Common_Print,
        Common_PrintPreview,
        Common_PageSize,
        Common_ColorMode,
        Common_Pages,
        Common_Copies,
        Common_1Sided,
        Common_2Sided,
        Common_Printer,
        Common_Total,
        Common_Page_s,
        Common_Feedback,
        Common_ShareFeedback,
        Common_FeedbackQuestion,
        Common_FeedbackInvitation,
        Common_FeedbackCommentHint,
        Common_MaxCharactersHint,
        Common_SendFeedback,
        Common_About,
        Common_Manufacturer, //Manufacturer:
        Common_SoftwareVersion, //Software version:
        Common_BuildVersion, //Build version:
        Common_Copyright, //Copyright:
        Common_ThirdParty, //Third party: 
        Common_DotNetVersion, //.NET version:
        Common_ProductInformation, //Product Information
        Common_SoftwareName, //Software name:
        Common_AllowUsageStatistics,
        Comon_Color,
        Common_Monochrome,
        Common_RL,
        Common_LR,
        Common_L,
        Common_R,
        Common_B,
        Common_AC,
        Common_BC,
        Common_SF,
        Common_Aided,
        Common_Mask,
        Common_Masked,
        Common_Masking,
        Common_MaskingLevels,
        Common_MaskingLevelsNonTestEar,
        Common_NR,
        Common_MCL,
        Common_UCL,
        Common_SRT,
        Common_WRS,
        Common_Words,
        Common_Numbers,
        Common_SRT_Aided,
        Common_WRS_Aided,
        Common_Words_Aided,
        Common_Numbers_Aided,
        Common_Phone,
        Common_Insert,
        Common_Bone,
        Common_Speaker,
        Common_k,
        Common_HW,
        Common_ChangeMeasurementView,
        Common_TableMode,
        Common_OneAudiogramMode,
        Common_TwoAudiogramMode,
        Common_DisplayType,
        Common_SymbolSet,
        Common_SymbolLegend,
        Common_CompareTests,
        Common_Right,
        Common_Left,
        Common_Show,
        Common_Hide,
        Common_Patient,
        Common_ReadOnly,
        Common_Offline,
        Common_Installed,
        Common_OrLater,
        Common_ExportType,
        Common_ExportDirectory,
        Common_FileNameConfiguration,
        Common_3Characters,
        Common_Initials,
        Common_BrowseDir,
        Common_ExportPDF,
        Common_ExportXML,
        Common_Delimiter,
        Common_SampleFileName,
        Common_IntegrationType,
        Common_ImportFilePath,
        Common_ImportDirectory,
        Common_ImportFileNameLabel,
        Common_ValidatePatientInfo,
        Common_ExportFilePaths,
        Common_ExportFileNameLabel,
        Common_CreatePdfReportLabel,
        Common_ReportFileNameLabel,
        Common_CreateXmlDataLabel,
        Common_DataFileNameLabel,
        Common_None,
        //-- OAE Sessions
        //---- TEOAE & DPOAE
        Common_Noise,
        Common_Pass,
        Common_Refer,
        Common_NoSeal,
        Common_FitError,
        Common_Noisy,
        Common_On,
        //---- TEOAE
        Common_OAE,
        Common_AveragingTime,
        //---- DPOAE
        Common_FrequenciesForPass,
        Common_SnrForPass,
        Common_SnrLoss,
        //-----------------
        Common_UploadPatients,
        Common_DownloadSessions,
        Common_SearchHint,
        Common_PatientList,
        Common_DatabasePatient,
        Common_DatabasePatients,
        Common_Unnamed,
        Common_PTA,
        Common_Type,
        Common_Ear,
        Common_Correct,
        Common_Percent,
        Common_Test,
        Common_Input,
        Common_Transducer,
        Common_FilterUsed,
        Common_GradesOfHearingLoss,
        Common_GradesOfHearingLossExplanation,
        Common_SlightMild,
        Common_ModerateStar,
        Common_Severe,
        Common_Profound,
        Common_Complete,
        Common_Mild,
        Common_Moderate,
        Common_ModeratelySevere,
        Common_YComponent,
        Common_BComponent,
        Common_GComponent,
        Common_Quality,

        // Oto– Acoustic Emission
        TeOAE_F,
        DpOAE_F2,

        // Tympanogram
        ETF2_Close,
        ETF2_Open,

        //Settings Screen/Preferences
        GeneralSettingsTitle, // General Settings
        ReportSettingsTitle, // Report Settings
        ExportSettingsTitle, // Export Settings (FDA)
        InputType_Aux1,
        InputType_Aux2,
        InputType_Mic,
        InputType_Wave1,
        InputType_Wave2,
        IntegrationSettingsTitle, // Integration Settings

        // Gender
        Gender_Female,
        Gender_Male,
        Gender_Unknown,

        // Messageboxes - Caption / Text
        MessageBox_NoPatientSelected_Caption,
        MessageBox_NoPatientSelected_Message,
        MessageBox_NoPatientFound_Caption,
        MessageBox_NoPatientFound_Message,
        MessageBox_Unstored_Caption,
        MessageBox_Unstored_Message,
        MessageBox_PotentiallyNotDownloaded_Caption,
        MessageBox_PotentiallyNotDownloaded_Message,
        MessageBox_NotDownloaded_Caption,
        MessageBox_NotDownloaded_Message,
        MessageBox_Unprinted_Caption,
        MessageBox_Unprinted_Message,
        MessageBox_UnprintedOnCleared_Caption,
        MessageBox_Unexported_Caption,
        MessageBox_Unexported_Message,
        MessageBox_UnexportedOnCleared_Caption,
        MessageBox_Discarding_Caption,
        MessageBox_Discarding_Message,
        MessageBox_Discarding_Settings_Caption,
        MessageBox_Unstored_Settings_Caption,
        MessageBox_Unstored_Settings_Message,
        MessageBox_Unstored_Patients_Caption,
        MessageBox_Unstored_Patients_Message,
        MessageBox_ReplaceOrAdd_Caption,
        MessageBox_ReplaceOrAdd_Message,
        MessageBox_DeleteTest_Caption,
        MessageBox_DeleteTest_Message,
        MessageBox_Restored_Caption,
        MessageBox_Restored_Message,
        MessageBox_NotResponding_Caption,
        MessageBox_NotResponding_Message,
        MessageBox_UploadFailed_Caption,
        MessageBox_UploadFailed_Message,
        MessageBox_DownloadFailed_Caption,
        MessageBox_DownloadFailed_Message,
        MessageBox_BluetoothTransfer_Message,
        MessageBox_BluetoothTransfer_Caption,
        MessageBox_NotLicensed_Caption,
        MessageBox_NotLicensed_Message,
        MessageBox_PatientSwitch_Caption,
        MessageBox_PatientSwitch_Message,
        MessageBox_ConnectionLost_Caption,
        MessageBox_ConnectionLost_Message,
        MessageBox_ConnectionRestored_Caption,
        MessageBox_ConnectionRestored_Message,
        MessageBox_ApplicationDisconnected_Message,
        MessageBox_Autosaved_Caption,
        MessageBox_Autosaved_Message,
        MessageBox_NoTransfer_Caption,
        MessageBox_NoTransfer_Message,
        MessageBox_EroScan_NoTransfer_Message,
        MessageBox_Bluetooth_NoTransfer_Message,
        MessageBox_FeedbackFailed_Message,

        // Messageboxes - Buttons
        MessageBox_Yes,
        MessageBox_No,
        MessageBox_Cancel,
        MessageBox_Ok,
        MessageBox_Replace,
        MessageBox_Retry,
        MessageBox_SaveAndExit,
        MessageBox_Continue,
        MessageBox_Exit,

        // Application messages
        Message_LanguageChanged,
        Message_ButtonsVisible,
        Message_IntegrationTypeChanged,

        // TympViewer min max
        Minimum_Pressure,
        Maximum_Pressure,
        Minimum_Compliance,
        Maximum_Compliance,

        No_Session_Available,

        // OAE
        OAE_DP,
        OAE_SNR,
        OAE_Q,
        OAE_TE,
        OAE_MinLevel,

        //Patient
        PatientField_DateOfBirth, // Date of birth:
        PatientField_FirstName, // First name:
        PatientField_ID, // ID:
        PatientField_AlternateID, // Alternate ID:
        PatientField_LastName, // Last name:
        PatientField_ZipCode, // Zip code:
        PatientField_ZipCity, // Zip code, City:
        PatientField_Title, // Title:
        PatientField_State, // State:
        PatientField_Salutation, // Salutation:
        PatientField_Physician, // Physician:
        PatientField_Phone, // Phone:
        PatientField_Occupation, // Occupation:
        PatientField_Municipality,
        PatientField_MothersName, // Mother's name:
        PatientField_Mobile, // Mobile:
        PatientField_Middlename, // Middle name:
        PatientField_Insurer, // Insurer:
        PatientField_InsuranceNumber, // Insurance number:
        PatientField_Initials, // Initials:
        PatientField_Fax, // Fax:
        PatientField_ExpectedBirthDate, // Expected birth date:
        PatientField_Email, // Email:
        PatientField_County, // County:
        PatientField_Country, // Country:
        PatientField_City, // City:
        PatientField_CityStateZip, // City, state, zip:
        PatientField_BillingNumber, // Billing number:
        PatientField_Address, // Address 1:
        PatientField_Gender, // Gender:
        PatientField_ReferredBy, // Referred by:
        PatientField_NoahNumber, // NOAH number:
        PatientField_SocialSecurityNumber, // Social security number:
        PatientField_Insurance1, // Insurance 1:
        PatientField_Insurance2, // Insurance 2:
        PatientField_Referral, // Referral:
        PatientField_Home, // Home:
        PatientField_Other, // Other:
        PatientField_MobileTelephone, // Mobile telephone:
        PatientField_MobileHome, // Mobile home:
        PatientField_CountryCode, // Country code:
        PatientField_HealthInsuranceNumber, // Health insurance number:
        PatientField_EstablishmentNumber, // Establishment number:
        PatientField_InsuranceStatus, // Insurance status:
        PatientField_StatusAddition, // Status Addition:
        PatientField_Residence, // Residence:
        PatientField_PhysicianNumber,
        PatientField_NoOfHealthInsurance, // health insurance number
        PatientField_Street, // street
        PatientInformation, // Patient Information - Tooltip
        SwitchPatient, // Switch Patient
        DeletePatient, // Delete Patient
        ProcessExistsMsg, // check for multiple startups

        Unit_DecibelsHearingLevel, // dB HL
        Unit_DecibelsSoundPressureLevel, // dB SPL
        Unit_DecibelsPESoundPressureLevel, // dBpeSPL
        Unit_Decibels, // dB
        Unit_Dekapascal, // daPa
        Unit_Hertz, // Hz
        Unit_Milliliters, // ml
        Unit_MilliMol, // mMol
        Unit_Seconds, // sek
        Unit_KiloHertz, // kHz

        CurrentSession,
        SessionNotesWatermark,
        SettingsTitle,
        SessionDate,
        Of,
        Page,
        To,

        Oops,

        //-- ToolTips:
        ToolTip_EditLayout,
        ToolTip_Edit,
        ToolTip_SaveSession,
        ToolTip_SaveSettings,
        ToolTip_SaveAndExit,
        ToolTip_PrintSession,
        ToolTip_NoiseReflexes,
        ToolTip_GetMeasurement,
        ToolTip_ExportPdf,
        ToolTip_ExportXml,
        ToolTip_EditConfiguration,
        ToolTip_SavePatients,
        ToolTip_Remove,
        ToolTip_SortByName,
        ToolTip_SortByDate,
        ToolTip_SearchPatient,
        ToolTip_Undo,
        ToolTip_ClearSearch,
        ToolTip_AlignCenter,
        ToolTip_AlignRight,
        ToolTip_Copy,
        ToolTip_Cut,
        ToolTip_DecreaseFontSize,
        ToolTip_DecreaseIndentation,
        ToolTip_IncreaseFontSize,
        ToolTip_IncreaseIndentation,
        ToolTip_AlignJustify,
        ToolTip_AlignLeft,
        ToolTip_Paste,
        ToolTip_Redo,
        ToolTip_ToggleBold,
        ToolTip_ToggleNumbering,
        ToolTip_ToggleBullets,
        ToolTip_ToggleItalic,
        ToolTip_ToggleUnderline,
        // Comparison symbols modes
        SymbolSet_International,
        SymbolSet_UK,
        SymbolSet_Australia,
        SymbolSet_HongKong,
        SymbolSet_Japan,

        // DCM errors
        Error_Unknown,
        Error_Im01,
        Error_Im02,
        Error_Im03,
        Error_PR01,
        Error_FS01,
        Error_FS02,
        Error_FS03,
        Error_VA01,
        Error_VA02,
        Error_SY01
    }
}
