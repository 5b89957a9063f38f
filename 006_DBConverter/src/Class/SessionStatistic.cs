/*
 * Produces one line of the conversion report for a session. The session view model's category,
 * counts, support flag and creation time are copied in at construction. The text is built from
 * those copies on the first ToString and reused after that.
 */
namespace DBConverter.Class {
    using DRATELIO.DataManagement.Enums;
    using DRATELIO.GuiViewModels.Interface;
    using DRATELIO.SybeNo.Class;
    using System;
    using System.Text;

    public class SessionStatistic : IVirtualizingItem<string> {
        // -------------------------- MEMBERS --------------------------

        public MeasurementCategory MeasurementCategory;

        // -------------------------- CONSTRUCTORS --------------------------
        public SessionStatistic() {
            // Used when there are no sessions to report; the text is fixed.
            Data = new Lazy<string>(() => "   no measurements");
        }

        public SessionStatistic(ViewModels.SessionViewModel sessionVm) {
            MeasurementCategory = sessionVm.MeasurementCategory;
            NumberOfSavedMeasurements = sessionVm.NumberOfSavedMeasurements;
            NumberOfConvertibleMeasurements = sessionVm.NumberOfConvertibleMeasurements;
            NumberOfCorruptMeasurements = sessionVm.NumberOfCorruptMeasurements;
            IsNotSupportedSession = sessionVm.IsNotSupportedSession;
            CreateDateTime = sessionVm.CreateDateTime;
            // CreateDateTime, IsNotSupportedSession and MeasurementCategory can be set from
            // outside, but the lazy text reads them only on first evaluation, so later changes do
            // not show.
            Data = new Lazy<string>(() => {
                var corruptFlag = string.Empty;
                if (0 < NumberOfCorruptMeasurements) {
                    corruptFlag = "--> ";
                }

                // Skipped is convertible minus saved, clamped at zero: 5 convertible and 3 saved
                // give 2 skipped, while 3 convertible and 5 saved give 0.
                var numberOfSkippedMeasurements = Math.Max(0, NumberOfConvertibleMeasurements - NumberOfSavedMeasurements);
                
                // A creation time of zero ticks is shown as "?".
                var dateTimeText = new DateTime(0) == CreateDateTime ? "?" : FormatDateTime(CreateDateTime);

                // For 3 saved, 2 skipped and 1 corrupt this gives "-->  Audiometry session created
                // on <date time>, 3 stored, 2 skipped, 1 CORRUPT measurement(s)", with two spaces
                // after the arrow.
                var report = corruptFlag +
                        " " + GetMeasurementTypeName(MeasurementCategory) +
                        " session created on " + dateTimeText + ", " +
                        FormatConversionResult(NumberOfSavedMeasurements,
                                numberOfSkippedMeasurements,
                                NumberOfCorruptMeasurements,
                                IsNotSupportedSession);
                return report;
            });
        }

        // -------------------------- PROPERTIES --------------------------

        public DateTime CreateDateTime { get; set; }

        public bool IsNotSupportedSession { get; set; }

        public int NumberOfCorruptMeasurements {
            get;
        }

        public int NumberOfConvertibleMeasurements {
            get;
        }

        public int NumberOfSavedMeasurements {
            get;
        }

        public Lazy<string> Data {
            get;
        }

        // -------------------------- OVERRIDES --------------------------

        public override string ToString() {
            return Data.Value;
        }

        // -------------------------- PRIVATE METHODS --------------------------

        private string FormatDateTime(DateTime dateTime) {
            // Uses the current culture's short date and short time formats.
            return dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
        }

        private string GetMeasurementTypeName(MeasurementCategory measurementType) {
            switch (measurementType) {
                case MeasurementCategory.Impedance:
                    return $"Immittance";
                case MeasurementCategory.Audiometry:
                    return $"Audiometry";
                default:
                    return "Unknown";
            }
        }

        private string FormatConversionResult(
                    int numberOfSavedMeasurements,
                    int numberOfSkippedMeasurements,
                    int numberOfCorruptMeasurements,
                    bool isNotSupportedSession) {
            var sb = new StringBuilder();

            // An unsupported session reports only "not supported", and its counts are ignored.
            if (isNotSupportedSession) {
                return $"not supported";
            }

            sb.Append(FormatSingleItem(numberOfSavedMeasurements, $"stored", true));
            // A separator is added only once some text exists, so zero counts leave no stray
            // commas; when all counts are zero the result is just " measurement(s)".
            var isFirst = 0 == sb.Length;
            sb.Append(FormatSingleItem(numberOfSkippedMeasurements, $"skipped", isFirst));
            isFirst = 0 == sb.Length;
            sb.Append(FormatSingleItem(numberOfCorruptMeasurements, $"CORRUPT", isFirst));
            sb.Append($" measurement(s)");

            return sb.ToString();
        }

        private string FormatSingleItem(int number, string name, bool isFirst) {
            // Zero or negative counts produce no text at all.
            if (0 >= number) {
                return string.Empty;
            }

            var sb = new StringBuilder();
            if (false == isFirst) {
                sb.Append($", ");
            }
            sb.Append($"{number} {name}");
            return sb.ToString();
        }
    }
}
