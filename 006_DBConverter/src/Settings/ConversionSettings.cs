/*
 * The options of a conversion: the DRATELIO database directory, the source of the patient id, and
 * how the converted sessions are built and shown.
 */
namespace DBConverter.Settings
{
    public class ConversionSettings
    {
        public string DbDirPath { get; set; } = string.Empty;

        /// <summary>
        /// Whether the patient id is taken from the insurance number instead of the patient number.
        /// </summary>
        public bool InsuranceNumberIsSource { get; set; }

        public bool MeasurementStatusIsDisplayed { get; set; }

        public bool PreviewIsCreated { get; set; } = true;

        public bool ReportIsGenerated { get; set; }

        public bool ReflexIsReversed { get; set; }

        public bool ReflexIsTableModeView { get; set; }

        public bool ReflexDecayIsReversed { get; set; }
    }
}
