/*
 * Converts the rows of a speech audiometry session (table Sprache) into Speech objects, one for
 * each ear side, conduction type and sub-measurement that ScoresHandler finds scores for. The rows
 * of table Spr2, if given, name the test and its word list. Ear sides come in the order left,
 * right, binaural; within a side the conduction types air, insert, bone and free field (unaided,
 * then aided) each try numbers, words and SRT, and MCL and UCL follow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The concrete converter which implements the conversion of a speech audiometry measurement.
    /// </summary>
    public class SpeechAudiometryConverter : AudiometryConverterBase
    {
        /// <summary>
        /// The order of this array fixes the order of the Speech objects within one conduction type
        /// in the output.
        /// </summary>
        private static readonly SubMeasurementTypesEnum[] s_scoreTypes = { SubMeasurementTypesEnum.Numbers, SubMeasurementTypesEnum.Words, SubMeasurementTypesEnum.SRT };

        /// <summary>
        /// Free field appears twice, first unaided and then aided; the aided condition is only
        /// tried for free field. With the three score types this gives at most 15 Speech objects
        /// per ear side, and MCL and UCL can add 2 more.
        /// </summary>
        private static readonly (ConductionTypes ConductionType, ConditionEnum Condition)[] s_conductions =
        {
            (ConductionTypes.AC, ConditionEnum.Unaided),
            (ConductionTypes.IP, ConditionEnum.Unaided),
            (ConductionTypes.BC, ConditionEnum.Unaided),
            (ConductionTypes.FF, ConditionEnum.Unaided),
            (ConductionTypes.FF, ConditionEnum.Aided)
        };

        /// <summary>
        /// Never null: it is an empty list when there are no Spr2 rows, so ScoresHandler always
        /// receives a list.
        /// </summary>
        private readonly IList<DataRow> m_supportingDataRows;

        /// <param name="rawDataSprache">The rows of table Sprache.</param>
        /// <param name="rawDataSpr2">The rows of table Spr2, or null when there is none.</param>
        public SpeechAudiometryConverter(DataRow headInfoOfMeasurement, DataSet rawDataSprache, DataSet rawDataSpr2)
            : base(headInfoOfMeasurement, rawDataSprache)
        {
            // A null data set and a data set without tables both give an empty list; only the
            // first table is read.
            m_supportingDataRows = rawDataSpr2 == null || rawDataSpr2.Tables.Count == 0
                ? new List<DataRow>()
                : rawDataSpr2.Tables[0].Rows.Cast<DataRow>().ToList();
        }

        protected override bool VerifyDeviceTypeSupported()
        {
            // Only these three device names are rejected, compared case-insensitively under the
            // current culture; any other name, including an unknown one, is accepted.
            if (string.Equals(DeviceNames.EasyTymp, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DeviceNames.Mi44, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DeviceNames.Mi44H, DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Found a not supported speech audiometry measurement.");
                return false;
            }

            return true;
        }

        protected override bool VerifyMeasurementTypeSupported()
        {
            // The Typ value must read exactly "S", the name of MeasurementType.S, with no trimming
            // and a case-sensitive comparison.
            return MeasurementType.S.ToString() == HeadInfoOfMeasurement.GetValue(ColumnName.Typ).ToString();
        }

        public override IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements()
        {
            // Without a supported measurement the sequence is empty. Because this is an iterator,
            // none of this runs until a caller enumerates the result.
            if (!HasSupportedMeasurement)
            {
                yield break;
            }

            // ToArray runs all three ear sides at once, so the length check below sees the
            // complete result.
            var speeches = ConvertPerEarSide(EarSide.Left, LeftMeasurementDataRows)
                .Concat(ConvertPerEarSide(EarSide.Right, RightMeasurementDataRows))
                .Concat(ConvertPerEarSide(EarSide.Binaural, BinauralMeasurementDataRows))
                .ToArray();
            // At most one AudiometryMeasurements is returned; when no side produced a Speech, the
            // sequence stays empty instead of holding an empty list.
            if (speeches.Length > 0)
            {
                yield return new AudiometryMeasurements
                {
                    SpeechAudiometryList = speeches
                };
            }
        }

        private IEnumerable<Speech> ConvertPerEarSide(EarSide earSide, IList<DataRow> dataRows)
        {
            // An ear side without rows yields nothing and skips all the ScoresHandler scans.
            if (!dataRows.Any())
            {
                yield break;
            }

            foreach (var (conductionType, condition) in s_conductions)
            {
                foreach (var scoreType in s_scoreTypes)
                {
                    var speech = ConvertMeasurement(earSide, dataRows, conductionType, scoreType, condition);
                    if (speech != null)
                    {
                        yield return speech;
                    }
                }
            }

            // MCL and UCL are read once per ear side with ConductionTypes.None and Unaided,
            // outside the conduction loop.
            foreach (var scoreType in new[] { SubMeasurementTypesEnum.MCL, SubMeasurementTypesEnum.UCL })
            {
                var speech = ConvertMeasurement(earSide, dataRows, ConductionTypes.None, scoreType, ConditionEnum.Unaided);
                if (speech != null)
                {
                    yield return speech;
                }
            }
        }

        private Speech ConvertMeasurement(EarSide earSide, IList<DataRow> dataRows, ConductionTypes conductionType, SubMeasurementTypesEnum subMeasurementType, ConditionEnum condition)
        {
            // Each combination builds its own ScoresHandler, which reads the rows again. ToArray
            // stops the later Length and Any calls from enumerating the scores twice.
            var scores = new ScoresHandler(dataRows, m_supportingDataRows, earSide, conductionType, subMeasurementType, condition)
                .Scores
                .ToArray();
            // Null means this combination has no scores; ConvertPerEarSide drops it.
            if (scores.Length == 0)
            {
                return null;
            }

            // The display settings are read at conversion time. Masking is set to WN when at least
            // one score has a masked intensity; for example, if 1 of 4 scores is masked the result
            // is WN, and if none is masked it is Undefined.
            return new Speech
            {
                DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString().Trim(),
                Condition = condition,
                ConductionTypes = conductionType,
                EarSide = earSide,
                MeasurementType = subMeasurementType,
                ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
                SymbolSet = SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet,
                SignalTypeMasking = scores.Any(score => score.IntensityMasked.HasValue) ? InputTypesEnum.WN : InputTypesEnum.Undefined,
                Scores = scores
            };
        }
    }
}
