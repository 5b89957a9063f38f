/*
 * Turns hearing-test database rows for one ear into Score objects, computed once in the
 * constructor and exposed through Scores. A measurement row is kept only if its signal and
 * score-type codes match the requested sub-measurement, conduction type and condition, and it
 * carries a level above the no-level marker. The first row at each level wins. Word counts and
 * group names come from the Report column of a matching supporting row, and masking comes from the
 * opposite ear's level column. For MCL, UCL and SRT only the last kept score is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Enums;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Enums;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// This class handles the conversion of speech audiometry measurements from DRATELIO database format into DRATELIO `Score` data model objects.
    /// </summary>
    public class ScoresHandler
    {
        /// <summary>
        /// Selects the columns that are read: Right and Binaural share the Rt columns, and Binaural
        /// never gets a masking level.
        /// </summary>
        private readonly EarSide m_earSide;
        /// <summary>
        /// Rows searched by GetInfoRow; the first of them also supplies the test name for every
        /// score.
        /// </summary>
        private readonly IList<DataRow> m_supportingDataMeasurements;

        /// <summary>
        /// Stands in for a missing level; any level at or below it causes the row to be skipped.
        /// </summary>
        private const int m_noLevelValue = -10;
        
        public ScoresHandler(
            IEnumerable<DataRow> dataMeasurements,
            IEnumerable<DataRow> supportingDataMeasurements,
            EarSide earSide,
            ConductionTypes conductionType,
            SubMeasurementTypesEnum subMeasurementType,
            ConditionEnum condition)
        {
            // Only dataMeasurements and earSide are checked; with an Undefined side neither column
            // lookup below would find a column.
            if (null == dataMeasurements || EarSide.Undefined == earSide)
            {
                MessageLogger.Log(LogLevel.Error, this, Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }
            // Both fields must be set before CalculateScores runs, because its helpers read them.
            m_earSide = earSide;
            m_supportingDataMeasurements = supportingDataMeasurements.ToList();
            Scores = CalculateScores(dataMeasurements, conductionType, subMeasurementType, condition);
        }
        
        /// <summary>
        /// Gets the list of speech scores.
        /// </summary>
        public IList<Score> Scores { get; }

        private IList<Score> CalculateScores(
            IEnumerable<DataRow> dataMeasurements,
            ConductionTypes conductionType,
            SubMeasurementTypesEnum subMeasurementType,
            ConditionEnum condition)
        {
            IList<Score> scores = new List<Score>();
            // Counts only the scores actually added, so indices run 0, 1, 2 without gaps even when
            // rows are skipped.
            var index = 0;
            foreach (var data in dataMeasurements)
            {
                var scoreTypeName = GetScoreTypeName(data);
                var signalTypeName = GetSignalTypeName(data);
                // Rows with an empty signal column are dropped here, which also guards the
                // signalTypeName[0] reads below.
                if (string.IsNullOrEmpty(signalTypeName))
                {
                    MessageLogger.Log(LogLevel.Warn, GetType(), "Skipping invalid speech score.");
                    continue;
                }
    
                // The first character of the signal code selects the sub-measurement: Numbers
                // needs 'Z', Words and WRS need 'W', SRT needs 'R'. Other sub-measurement types
                // pass without a signal check.
                if (SubMeasurementTypesEnum.Numbers == subMeasurementType && 'Z' != signalTypeName[0])
                {
                    continue;
                }
                if (SubMeasurementTypesEnum.Words == subMeasurementType && 'W' != signalTypeName[0])
                {
                    continue;
                }
                if (SubMeasurementTypesEnum.SRT == subMeasurementType && 'R' != signalTypeName[0])
                {
                    continue;
                }
                if (SubMeasurementTypesEnum.WRS == subMeasurementType && 'W' != signalTypeName[0])
                {
                    continue;
                }
                // MCL and UCL are filtered by the whole score-type code instead of the signal
                // code.
                if (SubMeasurementTypesEnum.MCL == subMeasurementType && "M" != scoreTypeName)
                {
                    continue;
                }
                if (SubMeasurementTypesEnum.UCL == subMeasurementType && "U" != scoreTypeName)
                {
                    continue;
                }
    
                // The score-type code must also fit the conduction type, and free field is split
                // by condition into "F" for unaided and "H" for aided. MCL rows with "M" and UCL
                // rows with "U" pass whatever the conduction type is.
                if (!((ConductionTypes.AC == conductionType && "K" == scoreTypeName)
                    || (ConductionTypes.IP == conductionType && "E" == scoreTypeName)
                    || (ConductionTypes.BC == conductionType && "B" == scoreTypeName)
                    || (ConductionTypes.FF == conductionType && ConditionEnum.Unaided == condition && "F" == scoreTypeName)
                    || (ConductionTypes.FF == conductionType && ConditionEnum.Aided == condition && "H" == scoreTypeName)
                    || SubMeasurementTypesEnum.MCL == subMeasurementType && "M" == scoreTypeName
                    || SubMeasurementTypesEnum.UCL == subMeasurementType && "U" == scoreTypeName))
                {
                    continue;
                }
    
                // A null level becomes -10, so it is caught by the same skip as levels at or below
                // -10.
                var currentLevel = ConvertNoneMaskingLevel(data) ?? m_noLevelValue;
                if (currentLevel <= m_noLevelValue)
                {
                    continue;
                }
                // Keeps only the first row per level: with levels 40, 50, 40 in that order, only
                // the first 40 and the 50 become scores.
                if (!scores.All(t => t.Intensity != currentLevel))
                {
                    continue;
                }
                var (recognized, total) = ConvertWordCounts(data);
                scores.Add(new Score
                {
                    RecognizedWordCount = recognized,
                    TotalWordCount = total, 
                    Intensity = currentLevel,
                    IntensityMasked = ConvertMaskingLevel(data),
                    Percentage = ConvertPercentage(data, subMeasurementType),
                    SignalType = InputTypesEnum.Wavefile1,
                    Status = ToneAudiometryStatus.Heard,
                    TestName = ConvertTestName(data),
                    TestGroupName = ConvertTestGroupName(data),
                    IsFreeFieldEquivalentFilterActive = ConductionTypes.AC == conductionType,
                    Index = index++
                });
            }
    
            // Single-value tests keep only the last added score; every other sub-measurement
            // returns the whole list in row order.
            return SubMeasurementTypesEnum.MCL == subMeasurementType ||
                   SubMeasurementTypesEnum.UCL == subMeasurementType ||
                   SubMeasurementTypesEnum.SRT == subMeasurementType
                ? scores.LastOrDefault().ToEnumerable().ToList()
                : scores;
        }

        /// <summary>
        /// Any side other than Left, Right or Binaural yields an empty code, which matches no
        /// conduction type, so the row is dropped.
        /// </summary>
        private string GetScoreTypeName(DataRow measurement)
        {
            var scoreTypeName = string.Empty; 
            switch (m_earSide)
            {
                case EarSide.Left:
                    scoreTypeName = measurement.GetValue(ColumnName.SWBl).ToString();
                    break;
                case EarSide.Right:
                case EarSide.Binaural:
                    scoreTypeName = measurement.GetValue(ColumnName.SWRt).ToString();
                    break;
            }

            return scoreTypeName;
        }

        private string GetSignalTypeName(DataRow measurement)
        {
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

        private int? ConvertNoneMaskingLevel(DataRow dataMeasurement)
        {
            // The level column depends on the ear side; a missing value gives null instead of a
            // computed level.
            var intensityDb = dataMeasurement.GetValueAsInt(AudiometryExtensions.GetColumnNameLevel(m_earSide));
            return null == intensityDb ? (int?)null : AudiometryExtensions.CalculateLevel(intensityDb.GetValueOrDefault());
        }

        /// <summary>
        /// Masking is read from the opposite ear's level column; a missing value or a computed
        /// level of zero or less gives null.
        /// </summary>
        private int? ConvertMaskingLevel(DataRow dataMeasurement)
        {
            if (EarSide.Binaural == m_earSide)
            {
                return null;
            }
            var intensityDbMaskedLevel =
                dataMeasurement.GetValueAsInt(AudiometryExtensions.GetColumnNameLevel(m_earSide.ToOpposite()));
            if (null == intensityDbMaskedLevel)
            {
                return null;
            }
            var intensity = AudiometryExtensions.CalculateLevel(intensityDbMaskedLevel.Value);
            return intensity > 0 ? intensity : (int?) null;
        }
        
        /// <summary>
        /// MCL and UCL are fixed at 100 and SRT at 50. Otherwise the Abgerk column is used, and it
        /// gives 0 when empty.
        /// </summary>
        private int ConvertPercentage(DataRow dataMeasurement, SubMeasurementTypesEnum subMeasurementType)
        {
            switch (subMeasurementType)
            {
                case SubMeasurementTypesEnum.MCL:
                case SubMeasurementTypesEnum.UCL:
                    return 100;
                case SubMeasurementTypesEnum.SRT:
                    return 50;
                default:
                    return dataMeasurement.GetValueAsInt(ColumnName.Abgerk).GetValueOrDefault();
            }
        }

        /// <summary>
        /// Reads the third '#'-separated field of Report. For "1#A#3310" the field is "3310": two
        /// '3' characters give recognized 2, and three non-'0' characters give total 3. A missing
        /// field gives (0, 0).
        /// </summary>
        private (int recognized, int total) ConvertWordCounts(DataRow dataMeasurement)
        {
            var results = GetInfoRow(dataMeasurement)
                .GetValue(ColumnName.Report)
                .ToString()
                .Split('#')
                .ElementAtOrDefault(2)?
                .ToCharArray();
            return (results?.Count(r => '3' == r) ?? 0, results?.Count(r => '0' != r) ?? 0);
        }

        /// <summary>
        /// Ignores the row and joins TNam and LNam of the first supporting row with a space; it is
        /// empty when there are no supporting rows.
        /// </summary>
        private string ConvertTestName(DataRow dataMeasurement)
        {
            var info = m_supportingDataMeasurements.FirstOrDefault();
            return info is null
                ? string.Empty
                : string.Join(" ", info.GetValue(ColumnName.TNam).ToString(), info.GetValue(ColumnName.LNam).ToString());
        }

        /// <summary>
        /// For "1#A#3310" the first field "1" selects "Wörter Gruppe " and the second field gives
        /// "Wörter Gruppe A". Any other first field selects "Zahlen Gruppe ".
        /// </summary>
        private string ConvertTestGroupName(DataRow dataMeasurement)
        {
            var report = GetInfoRow(dataMeasurement)
                .GetValue(ColumnName.Report)
                .ToString()
                .Split('#');
            return ("1" == report.ElementAtOrDefault(0)?.Trim() ? "Wörter Gruppe " : "Zahlen Gruppe ") +
                   report.ElementAtOrDefault(1)?.Trim();
        }

        /// <summary>
        /// Matches a supporting row whose Nr equals the measurement's SigZeit. If none matches, the
        /// measurement row itself is used, so Report is then read from it.
        /// </summary>
        private DataRow GetInfoRow(DataRow dataMeasurement)
        {
            return m_supportingDataMeasurements.FirstOrDefault(row =>
                       row.GetValueAsInt(DratelioDatabase.Enums.ColumnName.Nr) == dataMeasurement?.GetValueAsInt(DratelioDatabase.Enums.ColumnName.SigZeit)) ??
                   dataMeasurement;
        }
    }
}
