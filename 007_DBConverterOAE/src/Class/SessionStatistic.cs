/*
 * Holds the counts for one converted session and renders them as a one-line summary for a
 * virtualizing list. The counts, category, support flag and creation time are copied from the
 * session view model in the constructor. The text is composed lazily from these copies on first
 * read and then cached. FormatConversionResult joins only the non-zero counts with commas, and an
 * unsupported session replaces the counts entirely.
 */
using System;
using System.Linq;
using System.Text;
using DBConverterOAE.ViewModels;
using DRATELIO.DataManagement.Enums;
using DRATELIO.GuiViewModels.Interface;

namespace DBConverterOAE.Class
{
    /// <summary>
    /// This class represents one session conversion statistics
    /// </summary>
    public class SessionStatistic : IVirtualizingItem<string>
    {
        #region public member variables

        public MeasurementCategory MeasurementCategory;
        #endregion


        #region constructor

        /// <summary>
        /// Default constructor needed for IVirtualizingItem.
        /// </summary>
        public SessionStatistic()
        {
            // Used when there is no session: the text is fixed and all counts stay zero.
            Data = new Lazy<string>(() =>
            {
                return "   no measurements";
            });
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SessionStatistic"/> class.
        /// </summary>
        /// <param name="sessionVm">The source session view model.</param>
        public SessionStatistic(SessionViewModel sessionVm)
        {
            MeasurementCategory = sessionVm.MeasurementCategory;
            NumberOfSavedMeasurements = sessionVm.NumberOfSavedMeasurements;
            NumberOfConvertibleMeasurements = sessionVm.NumberOfConvertibleMeasurements;
            NumberOfCorruptMeasurements = sessionVm.NumberOfCorruptMeasurements;
            IsNotSupportedSession = sessionVm.IsNotSupportedSession;
            CreateDateTime = sessionVm.CreateDateTime;


            // Because Data is lazy, changes to the settable CreateDateTime or
            // IsNotSupportedSession appear in the text only if they are made before the first
            // read.
            Data = new Lazy<string>(() =>
            {
                var isCorrupt = string.Empty;

                if (NumberOfCorruptMeasurements > 0)
                {
                    isCorrupt = "--> ";
                }

                // Skipped measurements are the convertible ones that were not saved, clamped at
                // zero: 5 convertible and 3 saved give 2, while 3 convertible and 5 saved give 0.
                var skippedMeasurements = Math.Max(0, NumberOfConvertibleMeasurements - NumberOfSavedMeasurements);
                // An unset DateTime, the default value, is shown as "?" instead of a formatted
                // year-one date.
                var dateTime = new DateTime() == CreateDateTime ? "?" : FormatDateTime(CreateDateTime);

                // Example: 1 corrupt, 5 convertible and 3 saved give "-->  OAE session created on
                // <date> <time>, 3 stored, 2 skipped, 1 CORRUPT measurement(s)". The arrow marks
                // sessions with corrupt measurements.
                return $"{isCorrupt}"
                    + $" {MeasurementCategory.GetMeasurementTypeName()} session created on {dateTime}, "
                    + $"{FormatConversionResult(NumberOfSavedMeasurements, skippedMeasurements, NumberOfCorruptMeasurements, IsNotSupportedSession)}";
            });
        }
        #endregion


        #region properties

        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// Gets NotSupportedSession.
        /// </summary>
        public bool IsNotSupportedSession { get; set; }

        /// <summary>
        /// Gets NumberOfCorruptMeasurements.
        /// </summary>
        public int NumberOfCorruptMeasurements { get; }

        /// <summary>
        /// Gets NumberOfConvertibleMeasurements.
        /// </summary>
        public int NumberOfConvertibleMeasurements { get; }

        /// <summary>
        /// Gets NumberOfSavedMeasurements.
        /// </summary>
        public int NumberOfSavedMeasurements { get; }
        #endregion


        #region IVirtualizingItem<string>

        /// <summary>
        /// Gets the session statistics in string form.
        /// </summary>
        public Lazy<string> Data { get; }

        /// <summary>
        /// Returns the ToString Value.
        /// </summary>
        public override string ToString()
        {
            return Data.Value;
        }
        #endregion


        #region logic functions

        /// <summary>
        /// Uses the current culture's short date and short time patterns.
        /// </summary>
        private string FormatDateTime(DateTime dateTime)
        {
            return $"{dateTime.ToShortDateString()} {dateTime.ToShortTimeString()}";
        }

        private string FormatConversionResult(int numberOfSavedMeasurements, int numberOfSkippedMeasurements, int numberOfCorruptMeasurements, bool isNotSupportedSession)
        {
            var sb = new StringBuilder();

            // An unsupported session shows only "not supported", whatever the counts are.
            if (isNotSupportedSession)
            {
                return "not supported";
            }

            // The first item is always flagged as first. After each item, isFirstItem is true only
            // if nothing has been written yet, so commas appear only between printed items.
            // Example: 0 stored, 2 skipped and 1 corrupt give "2 skipped, 1 CORRUPT
            // measurement(s)"; all zero gives just " measurement(s)".
            sb.Append(FormatSingleItem(numberOfSavedMeasurements, "stored", true));
            var isFirstItem = sb.Length == 0;
            sb.Append(FormatSingleItem(numberOfSkippedMeasurements, "skipped", isFirstItem));
            isFirstItem = sb.Length == 0;
            sb.Append(FormatSingleItem(numberOfCorruptMeasurements, "CORRUPT", isFirstItem));
            sb.Append(" measurement(s)");

            return sb.ToString();
        }

        private string FormatSingleItem(int number, string name, bool isFirst)
        {
            // Zero or negative counts produce no text and no separator.
            if (!(number > 0))
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            if (!isFirst)
            {
                sb.Append(", ");
            }

            sb.AppendFormat("{0} {1}", number, name);

            return sb.ToString();
        }
        #endregion
    }
}
