/*
 * Builds the thresholds of one tone audiogram curve from the tone rows of one ear side. A row is
 * kept when its signal code is a tone (T continuous, P pulsed, G Langenbeck), its score-type code
 * fits the conduction type and sub-measurement, and it carries a level. The codes are those of the
 * speech rows: K air (headphones), E insert phones, B bone, F free field, H free field aided
 * (asked for as free field without a sub-measurement), M most comfortable and U uncomfortable
 * level. The first row of each frequency wins. The thresholds are computed once in the
 * constructor, ordered by frequency.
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
    /// Converts the tone rows of the DRATELIO database into <see cref="Threshold"/> objects.
    /// </summary>
    public class ThresholdsHandler
    {
        private readonly EarSide m_earSide;
        private readonly InputTypesEnum m_signalTypeMasking;

        public ThresholdsHandler(
            IList<DataRow> dataMeasurements,
            EarSide earSide,
            ConductionTypes conductionType,
            SubMeasurementTypesEnum subMeasurementType,
            InputTypesEnum signalTypeMasking)
        {
            if (null == dataMeasurements || EarSide.Undefined == earSide)
            {
                MessageLogger.Log(LogLevel.Error, this, Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_earSide = earSide;
            m_signalTypeMasking = signalTypeMasking;
            Thresholds = CalculateThresholds(dataMeasurements, GetScoreTypeName(conductionType, subMeasurementType));
        }

        /// <summary>
        /// Gets the thresholds, ordered by frequency.
        /// </summary>
        public IList<Threshold> Thresholds { get; }

        private IList<Threshold> CalculateThresholds(IEnumerable<DataRow> dataMeasurements, string scoreTypeName)
        {
            var thresholds = new List<Threshold>();
            foreach (var data in dataMeasurements)
            {
                var signalTypeName = GetSignalTypeName(data);
                if (string.IsNullOrEmpty(signalTypeName)
                    || !"TPG".Contains(signalTypeName[0])
                    || scoreTypeName != GetScoreTypeName(data))
                {
                    continue;
                }

                var frequency = signalTypeName.ToFrequency();
                var intensity = data.GetValueAsInt(m_earSide.GetColumnNameLevel());
                if (0 == frequency || null == intensity || thresholds.Any(t => t.Frequency == frequency))
                {
                    continue;
                }

                thresholds.Add(new Threshold
                {
                    Frequency = frequency,
                    Intensity = intensity.Value.CalculateLevel(),
                    IntensityMasked = ConvertMaskingLevel(data),
                    Status = ToneAudiometryStatus.Heard,
                    PresentationType = 'P' == signalTypeName[0] ? PulseTypeEnum.Pulse : PulseTypeEnum.Continuous,
                    SignalType = InputTypesEnum.Tone
                });
            }

            return thresholds.OrderBy(t => t.Frequency).ToList();
        }

        /// <summary>
        /// Null for a combination that no row can have, e.g. bone conduction with MCL.
        /// </summary>
        private static string GetScoreTypeName(ConductionTypes conductionType, SubMeasurementTypesEnum subMeasurementType)
        {
            switch (subMeasurementType)
            {
                case SubMeasurementTypesEnum.MCL:
                    return "M";
                case SubMeasurementTypesEnum.UCL:
                    return "U";
                case SubMeasurementTypesEnum.Undefined:
                    return ConductionTypes.FF == conductionType ? "H" : null;
                case SubMeasurementTypesEnum.HL:
                    switch (conductionType)
                    {
                        case ConductionTypes.AC:
                            return "K";
                        case ConductionTypes.IP:
                            return "E";
                        case ConductionTypes.BC:
                            return "B";
                        case ConductionTypes.FF:
                            return "F";
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Left reads the Bl columns; Right and Binaural read the Rt columns.
        /// </summary>
        private string GetScoreTypeName(DataRow measurement)
        {
            return (EarSide.Left == m_earSide ? measurement.GetValue(ColumnName.SWBl) : measurement.GetValue(ColumnName.SWRt))?.ToString().Trim();
        }

        private string GetSignalTypeName(DataRow measurement)
        {
            return (EarSide.Left == m_earSide ? measurement.GetValue(ColumnName.SignalBl) : measurement.GetValue(ColumnName.SignalRt))?.ToString().Trim();
        }

        /// <summary>
        /// Read from the opposite ear's level column, only for a masked curve of one ear; a level of
        /// zero or less gives null.
        /// </summary>
        private int? ConvertMaskingLevel(DataRow dataMeasurement)
        {
            if (EarSide.Binaural == m_earSide || InputTypesEnum.Undefined == m_signalTypeMasking)
            {
                return null;
            }

            var maskingLevel = dataMeasurement.GetValueAsInt(m_earSide.ToOpposite().GetColumnNameLevel())?.CalculateLevel();
            return maskingLevel > 0 ? maskingLevel : null;
        }
    }
}
