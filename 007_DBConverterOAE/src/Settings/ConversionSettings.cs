using DRATELIO.Data.TestDataLib.Enums;

namespace DBConverterOAE.Settings
{
    /// <summary>
    /// Class for setting options storage.
    /// </summary>
    public class ConversionSettings
    {
        /// <summary> Gets or sets the DbFilePath. </summary>
        public string DbFilePath { get; set; } = string.Empty;

        /// <summary> Gets or sets whether the insurance number is taken from the insurance number or the client number in insurance. </summary>
        public bool IsInsuranceNumberSource { get; set; } = true;

        /// <summary> Gets or sets the IsPreviewCreated. </summary>
        public bool PreviewIsCreated { get; set; } = false;

        /// <summary> Gets or sets the IsReportCreated. </summary>
        public bool ReportIsGenerated { get; set; } = false;

        /// <summary> Gets or sets the DisplayMode. </summary>
        public InstrumentGraphType GraphType { get; set; } = InstrumentGraphType.SNR;
    }
}
