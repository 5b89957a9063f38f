/*
 * Turns the tympanometry data of one impedance measurement into one Tympanogram per measured ear.
 * ConvertTympanograms first builds both ears' single values (channel volume, pressure, compliance,
 * gradient, normative box and status) from fixed-width fields of the first raw-data row. It then
 * parses the curve points from the number cruncher's concatenated string, where a '#' block
 * separates the first curve from the second and carries the first curve's frequency. The first
 * curve goes to the right ear and the second to the left. When only one curve exists for a single
 * measured ear, that ear gets it and the other tympanogram is dropped before the merge.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Enums;

using DBConverter.Enums;
using DBConverter.Properties;
using DBConverter.Settings;

namespace DBConverter.Conversion.Impedance
{
    /// <summary>
    /// Converts hex numbers to <see cref="Tympanogram"/>.
    /// </summary>
    public class TympanogramConverter
    {
        #region data members

        /// <summary>
        /// The raw data from impedance/tympanometry measurement of DRATELIO DB.
        /// </summary>
        private readonly DataSet m_rawDataImpedance;

        /// <summary>
        /// The number cruncher handles the hex raw data.
        /// </summary>
        private readonly INumberCruncher m_numberCruncher;
        #endregion data members


        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="numberCruncher">The number cruncher to handle the hex raw data.</param>
        /// <param name="rawDataImpedance">The raw data from impedance/tympanometry measurement of DRATELIO DB.</param>
        public TympanogramConverter(INumberCruncher numberCruncher, DataSet rawDataImpedance)
        {
            // Rejects a missing cruncher and a data set whose first table has no rows, because the
            // single values, the normative box and the status are all read from that row.
            if (null == numberCruncher || 0 == rawDataImpedance?.Tables.Count || 0 == rawDataImpedance?.Tables[0].Rows.Count)
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_numberCruncher = numberCruncher;
            m_rawDataImpedance = rawDataImpedance;
        }
        #endregion ctor


        #region methods
        /// <summary>
        /// Splits the points of curve of tympanogram into single coordinates.
        /// </summary>
        /// <param name="xValues">The x-values.</param>
        /// <param name="yValues">The y-values.</param>
        /// <param name="allXYValues">The hex string with all coordinates of a tympanogram.</param>
        /// <param name="frequency">The frequency of a tympanogram y-values.</param>
        protected static void SplitPointsOfCurveOfTympanogram4OneSide(ref List<double> xValues,
            ref List<double> yValues, ref string allXYValues, out int frequency)
        {
            // Frequency stays 0 when no '#' marker follows the points.
            frequency = 0;

            if (null == xValues)
            {
                xValues = new List<double>();
            }

            if (null == yValues)
            {
                yValues = new List<double>();
            }

            // Each point takes seven characters, four for X and three for Y, both consumed from
            // the front. Y is scaled by 0.01, so a parsed 125 becomes 1.25. Parsing stops once
            // fewer than two characters remain.
            while (1 < allXYValues.Length)
            {
                var xValue = allXYValues.GetNumberAndRemainder(4);
                allXYValues = xValue.remainder;

                var yValue = allXYValues.GetNumberAndRemainder(3);
                allXYValues = yValue.remainder;

                yValue.value *= 0.01;

                xValues.Add(xValue.value);
                yValues.Add(yValue.value);

                // A '#' ends this curve and is left in place so the caller can detect it. The
                // frequency is read from the four characters at offset 5, after the marker and
                // four further characters.
                if (0 < allXYValues.Length && '#' == allXYValues[0])
                {
                    frequency = (int)allXYValues.GetNumber(4, 5);

                    break;
                }
            }
        }

        /// <summary>
        /// Converts the curves of tympanogram.
        /// </summary>
        /// <param name="xValuesSide1">The x-values side 1.</param>
        /// <param name="yValuesSide1">The y-values side 1.</param>
        /// <param name="xValuesSide2">The x-values side 2.</param>
        /// <param name="yValuesSide2">The y-values side 2.</param>
        /// <param name="frequencySide1">The frequency in Hz of curve of side 1.</param>
        /// <param name="frequencySide2">The frequency in Hz of curve of side 2.</param>
        protected void ConvertTympanogramCurves(out List<double> xValuesSide1, out List<double> yValuesSide1,
                                                out List<double> xValuesSide2, out List<double> yValuesSide2,
                                                out int frequencySide1, out int frequencySide2)
        {
            // All numbers.
            var allTymNumbers = m_numberCruncher.GetCatenatedNumbers();
            // The first curve is parsed from the front; afterwards allTymNumbers starts at the '#'
            // block if one followed it.
            xValuesSide1 = new List<double>();
            yValuesSide1 = new List<double>();
            frequencySide1 = 0;
            SplitPointsOfCurveOfTympanogram4OneSide(ref xValuesSide1, ref yValuesSide1, ref allTymNumbers, out frequencySide1);
            xValuesSide2 = new List<double>();
            yValuesSide2 = new List<double>();
            frequencySide2 = 0;
            // The separator block is nine characters: '#', four characters, then the
            // four-character frequency already read. Skipping it leaves the string at the second
            // curve. Without such a block the second lists stay empty and frequencySide2 stays 0.
            if (0x09 <= allTymNumbers.Length && '#' == allTymNumbers[0])
            {
                allTymNumbers = allTymNumbers.Substring(9, allTymNumbers.Length - 9);
                SplitPointsOfCurveOfTympanogram4OneSide(ref xValuesSide2, ref yValuesSide2, ref allTymNumbers, out frequencySide2);
            }
        }

        /// <summary>
        /// Converts the tympanogram single values of both sides. If the return value isn't null the first value refers to left sides and the second to right side.
        /// </summary>
        /// <param name="idMeasurement">The id of the measurement session as a Guid.</param>
        /// <param name="earSide">The current ear side.</param>
        /// <returns>The tympanogram as first return value for left side and the second for right side respectively;</returns>
        protected (Tympanogram leftTym, Tympanogram rightTym) ConvertTympanogramsSingleValues(string idMeasurement, EarSide earSide)
        {
            // Both tympanograms are created up front, so they carry the measurement ID even when
            // the table holds no rows.
            var tympLeft = new Tympanogram()
            {
                DratelioDBIDMessen = idMeasurement
            };

            var tympRight = new Tympanogram()
            {
                DratelioDBIDMessen = idMeasurement
            };

            if (0 < m_rawDataImpedance.Tables.Count && 0 < m_rawDataImpedance.Tables[0].Rows.Count)
            {
                var allTymNumbers = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.TVol).ToString();

                // Set channel volume of right ear (first value) and left ear (second value).
                tympRight.ChannelVolume = GetChannelVolume(ref allTymNumbers);
                // GetChannelVolume consumes its three characters, so this second call reads the
                // left value; swapping the calls would swap the ears.
                tympLeft.ChannelVolume = GetChannelVolume(ref allTymNumbers);

                allTymNumbers = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.TDruck).ToString();
                // Pressure is split by position, with four characters for the right ear followed
                // by four for the left.
                tympRight.Pressure = GetConvertedPressure(allTymNumbers.Substring(0, 4));
                tympLeft.Pressure = GetConvertedPressure(allTymNumbers.Substring(4, 4));

                allTymNumbers = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.TComp).ToString();
                // Compliance and gradient use the same right-then-left order with three characters
                // per ear.
                tympRight.Compliance = GetConvertedCompliance(allTymNumbers.Substring(0, 3));
                tympLeft.Compliance = GetConvertedCompliance(allTymNumbers.Substring(3, 3));

                allTymNumbers = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.TGrad).ToString();
                tympRight.Gradient = GetConvertedGradient(allTymNumbers.Substring(0, 3));
                tympLeft.Gradient = GetConvertedGradient(allTymNumbers.Substring(3, 3));

                (tympLeft.NormativeBox, tympRight.NormativeBox) = GetNormativeBox(earSide);

                // The status is taken from RPegel only when ConversionSettings asks for it;
                // otherwise it keeps its default.
                if (SettingsManager.Get<ConversionSettings>().MeasurementStatusIsDisplayed)
                {
                    var allValues = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.RPegel).ToString();
                    (tympLeft.Status, tympRight.Status) = GetStatus(earSide, allValues);
                }
            }

            return (leftTym: tympLeft, rightTym: tympRight);
        }

        /// <summary>
        /// Gets the normative box of a tympanogram and takes it by current side.
        /// </summary>
        /// <param name="earSide">The current ear side.</param>
        /// <returns>The normative box as first return value if current side isn't right and second if it's right.</returns>
        protected (NormativeBox leftNormativeBox, NormativeBox rightNormativeBox) GetNormativeBox(EarSide earSide)
        {
            // One box is parsed from the RFreq field and given to each ear that earSide includes.
            // An ear that wasn't measured, or a field that parses to null, gets a new default
            // NormativeBox.
            var normativeBoxTmp = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.RFreq).ToString().GetNormativeBox();
            var normativeBoxLeft = new NormativeBox();
            var normativeBoxRight = new NormativeBox();

            if (null != normativeBoxTmp)
            {
                if (EarSide.Left == earSide || EarSide.Both == earSide)
                {
                    normativeBoxLeft = normativeBoxTmp;
                }

                if (EarSide.Right == earSide || EarSide.Both == earSide)
                {
                    normativeBoxRight = normativeBoxTmp;
                }
            }

            return (normativeBoxLeft, normativeBoxRight);
        }

        /// <summary>
        /// Gets the status of a tympanogram by current side.
        /// </summary>
        /// <param name="earSide">The current ear side.</param>
        /// <param name="statusValues">The complete msgstatus value as string.</param>
        /// <returns>The measurement status as left first value and right as second value of a tuple.</returns>
        protected (MeasurementStatus statusLeft, MeasurementStatus statusRight) GetStatus(EarSide earSide, string statusValues)
        {
            MeasurementStatus measurementStatusLeft = MeasurementStatus.Undefined;
            MeasurementStatus measurementStatusRight = MeasurementStatus.Undefined;
            // Strings shorter than 25 characters leave both statuses Undefined.
            if (25 <= statusValues.Length)
            {
                bool statusLeft = false;
                bool statusRight = false;
                // The ear flags sit after a '#' at index 22: index 23 is the right ear, index 24
                // the left, and '2' means pass. For example '#21' gives right Pass and left Fail.
                // Without the '#' every measured ear is Fail.
                if ('#' == statusValues[22])
                {
                    statusRight = '2' == statusValues[23];
                    statusLeft = '2' == statusValues[24];
                }

                // Ears not covered by earSide stay Undefined rather than Fail.
                if (EarSide.Left == earSide || EarSide.Both == earSide)
                {
                    measurementStatusLeft = statusLeft ? MeasurementStatus.Pass : MeasurementStatus.Fail;
                }

                if (EarSide.Right == earSide || EarSide.Both == earSide)
                {
                    measurementStatusRight = statusRight ? MeasurementStatus.Pass : MeasurementStatus.Fail;
                }
            }

            return (statusLeft: measurementStatusLeft, statusRight: measurementStatusRight);
        }

        /// <summary>
        /// Converts values before storing the database.
        /// </summary>
        /// <param name="pairsOfNumbersAsString">The text containing only numbers.</param>
        protected double GetChannelVolume(ref string pairsOfNumbersAsString)
        {
            // Reads three characters and hands back the rest through the ref parameter, then
            // scales by 0.01 to two decimals, e.g. 145 gives 1.45.
            var result = pairsOfNumbersAsString.GetNumberAndRemainder(3);
            pairsOfNumbersAsString = result.remainder;

            return Math.Round(result.value / 100, 2, MidpointRounding.AwayFromZero);
        }


        private double GetConvertedPressure(string numberAsString)
        {
            // "9999" maps to double.MaxValue and "-999" to 0.0; any other text is parsed over its
            // full length.
            if ("9999" == numberAsString)
            {
                return double.MaxValue;
            }
            else if ("-999" == numberAsString)
            {
                return 0.0;
            }

            return numberAsString.GetNumber(numberAsString.Length, 0);
        }

        private double GetConvertedGradient(string numberAsString)
        {
            // "999" maps to double.MaxValue and a right-aligned "  0" to 0.0. The comparisons are
            // exact, so padding decides which case applies.
            if ("999" == numberAsString)
            {
                return double.MaxValue;
            }
            else if ("  0" == numberAsString)
            {
                return 0.0;
            }

            return numberAsString.GetNumber(numberAsString.Length, 0);
        }

        private double GetConvertedCompliance(string numberAsString)
        {
            // "7D0" maps to double.MaxValue. Any other text goes through HexNumber2Int over its
            // full length and is scaled by 0.01 to two decimals, so a converted value of 165 gives
            // 1.65.
            if ("7D0" == numberAsString)
            {
                return double.MaxValue;
            }

            var hexAndRemainder = numberAsString.HexNumber2Int(numberAsString.Length);
            var value = hexAndRemainder.value;
            numberAsString = hexAndRemainder.remainder;

            return Math.Round(value * 0.01, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Converts all tympanograms from raw data hex format in a double list.
        /// </summary>
        /// <param name="headInfoOfMeasurement">The meta daata of the measurement of DRATELIO DB.</param>
        /// <returns>The list of tympanograms.</returns>
        public Tympanogram[] ConvertTympanograms(DataRow headInfoOfMeasurement)
        {
            // Get side.
            var earSide = headInfoOfMeasurement.GetEarSide(ImpedanceType.TYM);

            // Both stay null for an Undefined ear side, so the merge at the end receives no
            // tympanograms.
            Tympanogram tympSide1 = null;
            Tympanogram tympSide2 = null;
            if (EarSide.Undefined != earSide)
            {
                // Get measurement ID of DRATELIO DB.
                var idMeasurement = headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();

                (tympSide2, tympSide1) = ConvertTympanogramsSingleValues(idMeasurement, earSide);

                // ConvertTympanogramsSingleValues returns left first, so side 2 is the left ear
                // and side 1 the right ear throughout this method.
                tympSide2.EarSide = EarSide.Left;
                tympSide1.EarSide = EarSide.Right;

                // Both tympanograms get the same interchange flag from GeneralSettings.
                tympSide2.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
                tympSide1.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;

                // The curves come from the cruncher's string, not from the first row, and are
                // parsed after the single values are set.
                ConvertTympanogramCurves(out var xValuesSide1, out var yValuesSide1, out var xValuesSide2, out var yValuesSide2,
                    out var frequency4TympanogramSide1, out var frequency4TympanogramSide2);

                // Exactly one parsed curve goes to whichever single ear earSide names, and the
                // other ear's tympanogram is set to null. Any other outcome, including no points
                // at all, takes the else branch and fills both ears, possibly with empty arrays
                // and zero points.
                if (0 < xValuesSide1.Count && 0 == xValuesSide2.Count && EarSide.Both != earSide)
                {
                    switch (earSide)
                    {
                        case EarSide.Left:

                            tympSide2.NumberOfPoints = xValuesSide1.Count;
                            tympSide2.XAxisData = xValuesSide1.ToArray();
                            tympSide2.YAxisData = yValuesSide1.ToArray();
                            tympSide2.Frequency = frequency4TympanogramSide1;

                            tympSide1 = null;

                            break;
                        case EarSide.Right:

                            tympSide1.NumberOfPoints = xValuesSide1.Count;
                            tympSide1.XAxisData = xValuesSide1.ToArray();
                            tympSide1.YAxisData = yValuesSide1.ToArray();
                            tympSide1.Frequency = frequency4TympanogramSide1;

                            tympSide2 = null;

                            break;
                    }
                }
                else // Both ears.
                {
                    // Left.
                    tympSide2.NumberOfPoints = xValuesSide2.Count;
                    tympSide2.XAxisData = xValuesSide2.ToArray();
                    tympSide2.YAxisData = yValuesSide2.ToArray();
                    tympSide2.Frequency = frequency4TympanogramSide2;

                    // Right.
                    tympSide1.NumberOfPoints = xValuesSide1.Count;
                    tympSide1.XAxisData = xValuesSide1.ToArray();
                    tympSide1.YAxisData = yValuesSide1.ToArray();
                    tympSide1.Frequency = frequency4TympanogramSide1;
                }
            }

            // Merging left and right sides of measurement - if available.
            return earSide.MergeLeftAndRightMeasurement(tympSide2, tympSide1).ToArray();
        }
        #endregion methods
    }
}
