/*
 * For one frequency index, collects the left and right levels of every row whose SignalBl equals
 * "F" plus that index, and exposes them together with the matching frequency in Hz. Both
 * properties are computed once in the constructor and never change afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBConverter.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DratelioDatabase.Class;
using DBResources = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The intensity pair handler class.
    /// </summary>
    public class IntensityPairHandler
    {
        #region fields

        /// <summary>
        /// The frequency index.
        /// </summary>
        private readonly int m_frequencyIndex;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntensityPairHandler"/> class.
        /// </summary>
        /// <param name="dataMeasurements">The data measurements.</param>
        /// <param name="frequencyIndex">The frequency index.</param>
        public IntensityPairHandler(IEnumerable<DataRow> dataMeasurements, int frequencyIndex)
        {
            // Only null is rejected. An empty sequence is accepted and gives an empty
            // IntensityPairs list, which AblbConverter treats as no data for that frequency.
            if (dataMeasurements == null)
            {
                MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, this, DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));

                throw new ArgumentException(DBResources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            this.m_frequencyIndex = frequencyIndex;
            // Built from the same code string the row filter uses, so an index outside 1 to 17,
            // such as "F18", gives Frequency 0.
            Frequency = string.Format("F{0}", this.m_frequencyIndex).ToFrequency();
            IntensityPairs = CalculateIntensityPairs(dataMeasurements);
        }

        #endregion Constructors

        #region properties
        /// <summary>
        /// Gets the frequency.
        /// </summary>
        public int Frequency { get; }

        /// <summary>
        /// Gets the intensity pairs.
        /// </summary>
        public IList<IntensityPair> IntensityPairs { get; }

        #endregion properties

        #region private methods

        private IList<IntensityPair> CalculateIntensityPairs(IEnumerable<DataRow> dataMeasurements)
        {
            var intensityPairs = new List<IntensityPair>();
            foreach (var measurement in dataMeasurements)
            {
                // The comparison is exact and ordinal, so values with padding or a different case
                // are skipped.
                if (string.Format("F{0}", this.m_frequencyIndex) != GetSignalTypeName(measurement))
                {
                    continue;
                }

                intensityPairs.Add(new IntensityPair
                {
                    LeftEarIntensity = ConvertLevel(EarSide.Left, measurement).GetValueOrDefault(),
                    RightEarIntensity = ConvertLevel(EarSide.Right, measurement).GetValueOrDefault(),
                });
            }

            return intensityPairs;
        }

        private string GetSignalTypeName(DataRow measurement)
        {
            return measurement.GetValue(DratelioDatabase.Enums.ColumnName.SignalBl).ToString();
        }

        private int? ConvertLevel(EarSide earSide, DataRow dataMeasurement)
        {
            // Right reads PegelRt and every other side reads PegelBl. The raw integer is then
            // scaled by CalculateLevel.
            var columnLevel = earSide.GetColumnNameLevel();
            var level = dataMeasurement.GetValueAsInt(columnLevel);

            if (level == null)
            {
                return null;
            }

            return level.Value.CalculateLevel();
        }

        #endregion
    }
}
