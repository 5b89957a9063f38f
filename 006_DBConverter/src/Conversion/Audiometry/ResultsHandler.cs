/*
 * Builds per-frequency result entries for one ear side from rows whose signal code starts with I.
 * Each entry carries the frequency, a scaled level, the given and recognized tone counts, and a
 * percentage. The side chooses which signal, frequency and level columns are read. The results are
 * computed once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DBConverter.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;
using DBResources = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The results handler class.
    /// </summary>
    public class ResultsHandler
    {
        #region fields

        private readonly EarSide m_earSide;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsHandler"/> class.
        /// </summary>
        /// <param name="dataMeasurements">The data measurements.</param>
        /// <param name="earSide">The ear side.</param>
        public ResultsHandler(IEnumerable<DataRow> dataMeasurements, EarSide earSide)
        {
            // Undefined is rejected because GetSignalTypeName returns an empty string for it.
            if (dataMeasurements == null || EarSide.Undefined == earSide)
            {
                MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, this, DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));

                throw new ArgumentException(DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_earSide = earSide;
            Results = CalculateResults(dataMeasurements);
        }

        #endregion Constructors

        #region properties

        /// <summary>
        /// Gets the results.
        /// </summary>
        public IList<Result> Results { get; }

        #endregion properties

        #region private methods

        private IList<Result> CalculateResults(IEnumerable<DataRow> dataMeasurements)
        {
            IList<Result> results = new List<Result>();
            foreach (var measurement in dataMeasurements)
            {
                // Only the first character is compared, case-sensitively; an empty signal text is
                // skipped.
                if (!GetSignalTypeName(measurement).StartsWith("I", StringComparison.Ordinal))
                {
                    continue;
                }

                var currentFrequency = ConvertFrequency(measurement);

                // Frequencies above 8000 Hz and unmapped codes (0) are dropped. For a repeated
                // frequency, only the first row is kept.
                if (currentFrequency > 8000 || currentFrequency == 0 || results.Any(t => t.Frequency == currentFrequency))
                {
                    continue;
                }

                (int RecognizedCount, int GivenCount) toneCounts = ConvertToneCounts(measurement);

                results.Add(new Result
                {
                    Frequency = currentFrequency,
                    Intensity = ConvertLevel(measurement),
                    GivenCount = toneCounts.GivenCount,
                    RecognizedCount = toneCounts.RecognizedCount,
                    Percentage = ConvertPercentage(measurement),
                });
            }

            return results;
        }

        private string GetSignalTypeName(DataRow measurement)
        {
            // Binaural reads the same signal column as Right.
            switch (m_earSide)
            {
                case EarSide.Left:
                    return measurement.GetValue(ColumnName.SignalBl).ToString();
                case EarSide.Right:
                case EarSide.Binaural:
                    return measurement.GetValue(ColumnName.SignalRt).ToString();
                default:
                    return string.Empty;
            }
        }

        private int ConvertFrequency(DataRow dataMeasurement)
        {
            // Right reads column 36 and every other side reads column 37, each cast to ColumnName.
            // The text then goes through ToFrequency.
            var frequencyColumn = (ColumnName)(EarSide.Right == m_earSide ? 36 : 37);
            var frequency = dataMeasurement.GetValue(frequencyColumn).ToString();
            return frequency.ToFrequency();
        }

        private int? ConvertLevel(DataRow dataMeasurement)
        {
            // The level comes from the column for m_earSide.ToOpposite(), not from the side's own
            // column. An unparsable value is logged and leaves Intensity null.
            var columnLevel = m_earSide.ToOpposite().GetColumnNameLevel();
            var level = dataMeasurement.GetValueAsInt(columnLevel);

            return level?.CalculateLevel();
        }

        /// <summary>
        /// Convert the percentage.
        /// </summary>
        /// <param name="dataMeasurement">The data measurement.</param>
        private int ConvertPercentage(DataRow dataMeasurement)
        {
            var report = dataMeasurement.GetValue(ColumnName.Report).ToString();
            var abgerk = dataMeasurement.GetValue(ColumnName.Abgerk).ToString();
            // The Report form takes priority: the second '#'-separated part is parsed as the
            // percentage. Otherwise Abgerk is read as given/recognized, so "4/3" gives 75. "8/1"
            // gives 12.5, which Math.Round rounds to the even value 12. The value -1 means neither
            // form was present.
            if (report.Contains('#'))
            {
                var splits = report.Split('#');
                return int.Parse(splits[1]);
            }
            else if (abgerk.Contains('/'))
            {
                var splits = abgerk.Split('/');
                return (int)Math.Round((double)(100 * int.Parse(splits[1])) / int.Parse(splits[0])); //e.g. "3/1" => 100*1/3
            }
            return -1; //Error
        }

        /// <summary>
        /// Converts the pair of tone counts from the given measurement from measured file.
        /// </summary>
        /// <param name="dataMeasurement">The data measurement.</param>
        /// <returns>Tuple(recognized tone responses, presented tone counts)</returns>
        private (int RecognizedCount, int GivenCount) ConvertToneCounts(DataRow dataMeasurement)
        {
            // Abgerk holds two integers around a slash, with the given count first. Without a
            // slash (the percentage is then in Report) both counts are 0.
            var splits = dataMeasurement.GetValue(ColumnName.Abgerk).ToString().Split('/');
            return splits.Length < 2 ? (0, 0) : (int.Parse(splits[1]), int.Parse(splits[0])); //In the measurement it is indicated as GivenCount/RecognizedCount, e.g. "3/1"
        }

        #endregion private methods
    }
}
