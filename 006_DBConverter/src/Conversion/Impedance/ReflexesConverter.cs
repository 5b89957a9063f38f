/*
 * Turns the hex-coded reflex data of one impedance measurement into Reflex objects, right ear
 * first and then left. ConvertReflexes reads the per-side reflex counts from the first raw-data
 * row and takes the concatenated number string from the number cruncher. It then walks that string
 * block by block: the first block of each side is preceded by four level fields, and every block
 * has a 16-character header followed by three characters per Y value. GetReflex reads each header
 * field through the small Get* helpers at fixed offsets, so those helpers must always receive a
 * string that starts at a block's mode character.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DratelioDatabase.Enums;
using DRATELIO.ViewModelsLib.Class;

using DBConverter.Enums;
using DBConverter.Properties;
using DBConverter.Settings;

namespace DBConverter.Conversion.Impedance
{
    /// <summary>
    /// Converts hex numbers to <see cref="Reflex"/>es.
    /// </summary>
    public class ReflexesConverter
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

        /// <summary>
        /// Meta data of the measurement of DRATELIO DB.
        /// </summary>
        private readonly DataRow m_headInfoOfMeasurement;

        /// <summary>
        /// The start index of y-values of a reflex within the hex number data string.
        /// </summary>
        private const int m_startIndexYValues = 16;

        #endregion data members


        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="numberCruncher">The number cruncher to handle the hex raw data.</param>
        /// <param name="headInfoOfMeasurement">The meta data of impedance test case.</param>
        /// <param name="rawDataImpedance">The raw data from impedance/tympanometry measurement of DRATELIO DB.</param>
        public ReflexesConverter(INumberCruncher numberCruncher, DataRow headInfoOfMeasurement, DataSet rawDataImpedance)
        {
            // Rejects a missing cruncher or head row and a data set whose first table is empty,
            // because GetAmountReflexes reads the reflex counts from the first row of that table.
            if (null == numberCruncher || null == headInfoOfMeasurement || 0 == rawDataImpedance?.Tables.Count || 0 == rawDataImpedance?.Tables[0].Rows.Count)
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_numberCruncher = numberCruncher;
            m_headInfoOfMeasurement = headInfoOfMeasurement;
            m_rawDataImpedance = rawDataImpedance;
        }
        #endregion ctor


        #region methods

        /// <summary>
        /// Converts all reflexes from raw data hex format in a double list.
        /// </summary>
        /// <returns>The list of reflexes.</returns>
        public Reflex[] ConvertReflexes()
        {
            var reflexes = new List<Reflex>();

            // Get side.
            var earSide = m_headInfoOfMeasurement.GetEarSide(ImpedanceType.TYM);

            // Set default values. They'll be overwritten if the are saved.
            int ipsiStartLevel = 0;
            // The four levels are declared outside the loop so that every later reflex of a side
            // reuses the levels read in front of that side's first block.
            int ipsiEndLevel = 0;
            int contraStartLevel = 0;
            int contraEndLevel = 0;

            // Start with the right side.
            EarSide currentEarSide = EarSide.Right;

            // If 'EarSide.Both' is the current ear side the right side is processed first, then the left side.
            if (EarSide.Both != earSide)
            {
                // A single measured side starts the loop on that side; for Both, or any other
                // value, the loop starts on the right.
                currentEarSide = earSide;
            }

            // Get nominal count of reflexes.
            // Get measurement ID of DRATELIO DB.
            var amountReflexes = GetAmountReflexes(m_headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString());

            // counterLoops counts right reflexes and counterOfLeftReflexes counts left ones; the
            // tuple field lCount holds the first hex digit of the RZahl field and rCount the
            // second, as GetAmountReflexes returns them.
            int counterLoops = 0;
            int counterOfLeftReflexes = 0;
            // Take all parts (as many as 'amountReflexes') of the retrieved number string as single reflexes.
            // Get all numbers as a single string from the 'db'.
            var numbers = m_numberCruncher.GetCatenatedNumbers();

            // Runs while the current side still has reflexes to read. Starting on the right with
            // rCount 2 and lCount 1 gives right, right, then a switch to left and one left reflex.
            // Starting on the left reads only lCount reflexes, since nothing switches back to the
            // right. Starting on the right with rCount 0 ends the loop at once.
            while ((counterLoops < amountReflexes.rCount && EarSide.Right == currentEarSide) || (counterOfLeftReflexes < amountReflexes.lCount && EarSide.Left == currentEarSide))
            {
                // Only the first block of each side carries the four level fields in front of its
                // header. GetLevel consumes four characters per call, so after these calls numbers
                // starts at the block's mode character.
                if ((0 == counterLoops && EarSide.Right == currentEarSide) || (0 == counterOfLeftReflexes && EarSide.Left == currentEarSide))
                {
                    // The levels or the attenuation is taken with the first 'reflex' only.
                    ipsiStartLevel = GetLevel(ref numbers);
                    ipsiEndLevel = GetLevel(ref numbers);
                    contraStartLevel = GetLevel(ref numbers);
                    contraEndLevel = GetLevel(ref numbers);
                }

                // Convert the single string into a 'Reflex'.
                reflexes.Add(GetReflex(currentEarSide, numbers, ipsiStartLevel, ipsiEndLevel, contraStartLevel, contraEndLevel));

                // After the last right reflex the side switches to left, so the left blocks are
                // expected to follow directly in the same string.
                if (EarSide.Right == currentEarSide)
                {
                    counterLoops++;
                    if (amountReflexes.rCount == counterLoops)
                    {
                        currentEarSide = EarSide.Left;
                    }
                }
                else
                {
                    counterOfLeftReflexes++;
                }

                // A block is the 16-character header plus three characters per Y value, so 20 Y
                // values make a block of 16 + 60 = 76 characters. The string is only cut when data
                // remains past this block.
                int index = m_startIndexYValues + 3 * GetNumberOfYValues(numbers);
                if (index < numbers.Length)
                {
                    // Remove it to get the data of the next reflex in the next iteration.
                    numbers = numbers.Substring(index);
                }
            }

            return reflexes.ToArray();
        }

        /// <summary>
        /// Gets a reflex.
        /// </summary>
        /// <param name="currentEarSide">The ear side.</param>
        /// <param name="numbers">The string of hex numbers.</param>
        /// <param name="ipsiStartLevel">The ipsi start level.</param>
        /// <param name="ipsiEndLevel">The ipsi end level.</param>
        /// <param name="contraStartLevel">The contra start level.</param>
        /// <param name="contraEndLevel">The contra end level.</param>
        /// <returns></returns>
        protected Reflex GetReflex(EarSide currentEarSide, string numbers, int ipsiStartLevel, int ipsiEndLevel, int contraStartLevel, int contraEndLevel)
        {
            // Builds one reflex from the block at the start of numbers. The reversed and
            // table-view flags come from ConversionSettings, not from the raw data.
            var reflex = new Reflex()
            {
                EarSide = currentEarSide,
                Mode = GetReflexMode(numbers),
                IsReversed = SettingsManager.Get<ConversionSettings>().ReflexIsReversed,
                TableModeView = SettingsManager.Get<ConversionSettings>().ReflexIsTableModeView
            };

            // The mode picks which of the side's level pairs applies, so an IPSI and a CONTRA
            // reflex of the same side can carry different start and end levels.
            if (ReflexMode.IPSI == reflex.Mode)
            {
                reflex.StartLevel = ipsiStartLevel;
                reflex.EndLevel = ipsiEndLevel;
            }
            else
            {
                reflex.StartLevel = contraStartLevel;
                reflex.EndLevel = contraEndLevel;
            }

            // The four characters at offset 1 are read twice: GetStimulusType maps them to a type,
            // and only for a pure tone GetFrequency reads them as a number.
            reflex.StimulusType = GetStimulusType(numbers);
            if (StimulusType.PureTone == reflex.StimulusType)
            {
                reflex.Frequency = GetFrequency(numbers);
            }

            reflex.Level = GetMaxLevel4Pass(numbers);
            reflex.Sensitivity = GetSensitivity(numbers);

            reflex.NumberOfPoints = GetNumberOfYValues(numbers);
            // The status is read from the block only when ConversionSettings asks for it;
            // otherwise it stays null.
            reflex.Status = SettingsManager.Get<ConversionSettings>().MeasurementStatusIsDisplayed ? (MeasurementStatus?)GetStatus(numbers) : null;

            reflex.YAxisData = GetYValues(numbers);
            // X values are computed from the Y count alone, so both arrays always have the same
            // length.
            reflex.XAxisData = GetXValues(numbers);

            // Links the reflex to its source measurement through the head row's IdMessen value.
            reflex.DratelioDBIDMessen = m_headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();

            // Default values.
            reflex.OffDuration = 750;
            // Both durations are set to 750 for every reflex, whatever the raw data holds.
            reflex.OnDuration = 750;

            return reflex;
        }

        /// <summary>
        /// Gets the reflex mode.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The reflex mode.</returns>
        protected ReflexMode GetReflexMode(string numbers)
        {
            // Reads the single character at offset 0 of the block.
            int reflexMode = (int)numbers.GetNumber(1, 0);
            if (0 != reflexMode && 1 != reflexMode)
            {
                // If the first value isn't 0 (IPSI) or 1 (CONTRA) an exception will be thrown.
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString()));
            }

            return (0 != reflexMode) ? ReflexMode.CONTRA : ReflexMode.IPSI;
        }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The frequency.</returns>
        protected static int GetFrequency(string numbers)
        {
            // -1 is returned when the four characters at offset 1 can't be read as a number; the
            // failure is logged as a warning and the conversion goes on.
            double frequency = -1;
            try
            {
                frequency = numbers.GetNumber(4, 1);
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Warn, typeof(ReflexesConverter), "Can't get a frequency.", ex);
            }

            return (int)frequency;
        }

        /// <summary>
        /// Gets the stimulus type.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The stimulus type.</returns>
        protected StimulusType GetStimulusType(string numbers)
        {
            // Trims the four-character field at offset 1 before mapping it. An unmapped code
            // throws, which stops ConvertReflexes for the whole measurement.
            var stimulusType = ((string)numbers.Substring(1, 4).Trim()).ConvertStimulusType2Enum();

            if (StimulusType.Undefined == stimulusType)
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString()));
            }

            return stimulusType;
        }

        /// <summary>
        /// Gets the level and consumes the levels part of the numbers parameter.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The level.</returns>
        protected static int GetLevel(ref string numbers)
        {
            // Reads the four characters at offset 0 and hands back the rest, so four calls in a
            // row read four consecutive level fields.
            var result = numbers.GetNumber(4, true, 0);

            // Remove the levels of the numbers parameter.
            numbers = result.remainder;

            // Integer division drops the last digit of the stored value: 705 becomes 70.
            return ((int)result.value / 10);
        }

        /// <summary>
        /// Gets the max. level for pass.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The max. level for pass.</returns>
        protected static int GetMaxLevel4Pass(string numbers)
        {
            // Four characters at offset 5, divided by 10 with truncation, so 855 gives 85.
            return ((int)numbers.GetNumber(4, 5) / 10);
        }

        /// <summary>
        /// Gets the number of Y-values of a reflex.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The number.</returns>
        protected static int GetNumberOfYValues(string numbers)
        {
            // Three characters at offset 10; ConvertReflexes also uses this count to find where
            // the next block starts.
            return ((int)numbers.GetNumber(3, 10));
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The measurement status.</returns>
        protected MeasurementStatus GetStatus(string numbers)
        {
            // Fail is the default, so both 0 and an unknown value end as Fail; only an unknown
            // value is logged. The status is the single character at offset 9.
            var status = MeasurementStatus.Fail;
            int status4Conversion = (int)numbers.GetNumber(1, 9);

            if (1 == status4Conversion) // Pass
            {
                status = MeasurementStatus.Pass;
            }
            else if (0 != status4Conversion) // 0 equals Fail!
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB02.ToString()), null, "Can't convert string to a valid status type.");
            }

            return status;
        }

        /// <summary>
        /// Gets the sensitivity.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The sensitivity.</returns>
        protected static double GetSensitivity(string numbers)
        {
            // Three characters at offset 13, scaled to two decimals: 125 gives 1.25.
            return Math.Round(numbers.GetNumber(3, 13) / 100.0, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Gets the Y-values of a reflex.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The Y=values as an array.</returns>
        protected static double[] GetYValues(string numbers)
        {
            var numberOfYValues = GetNumberOfYValues(numbers);
            var yValues = new List<double>();
            for (int counter = 0; counter < numberOfYValues; counter++)
            {
                // Value i starts at offset 16 + 3·i, so three values occupy offsets 16 to 24. Each
                // is divided by 10, e.g. 253 gives 25.3.
                var yValue = numbers.GetNumber(3, counter * 3 + m_startIndexYValues);
                yValues.Add(yValue / 10.0);
            }

            return yValues.ToArray();
        }

        /// <summary>
        /// Gets the X-values of a reflex.
        /// </summary>
        /// <param name="numbers">The numbers.</param>
        /// <returns>The X=values as an array.</returns>
        protected static double[] GetXValues(string numbers)
        {
            var numberOfYValues = GetNumberOfYValues(numbers);
            var xValues = new List<double>();
            // Spreads the points evenly from 0 over a span of 1500. With zero points the division
            // yields infinity, but the loop never runs and an empty array is returned.
            var incrementOfXValue = 1500.0 / numberOfYValues;
            var xValue = 0.0;
            for (int counter = 0; counter < numberOfYValues; counter++)
            {
                xValues.Add(xValue);
                xValue += incrementOfXValue;
                // Rounding after each step carries into the next sum: with 7 points the step is
                // about 214.29, giving 0, 214.3, 428.6, 642.9, 857.2 and so on.
                xValue = Math.Round(xValue, 1, MidpointRounding.AwayFromZero);
            }

            return xValues.ToArray();
        }

        /// <summary>
        /// Gets the number of reflex curves.
        /// </summary>
        /// <returns>The number of reflex curves.</returns>
        protected (int lCount, int rCount) GetAmountReflexes(string idMeasurement)
        {
            // Reads each count as one hex digit from the first two characters of the RZahl field
            // of the first raw-data row, so each count ranges from 0 to 15.
            int amountOfReflexesLeft = 0;
            int amountOfReflexesRight = 0;

            if (string.IsNullOrEmpty(idMeasurement))
            {
                MessageLogger.Log(LogLevel.Warn, GetType(), "Parameters are null or empty.");

                // An empty measurement ID gives zero reflexes for both sides, which makes
                // ConvertReflexes return an empty array.
                return (amountOfReflexesRight, amountOfReflexesLeft);
            }

            // Repeats the constructor's table check, so both counts stay zero when the first table
            // has no rows.
            if (0 < m_rawDataImpedance?.Tables.Count && 0 < m_rawDataImpedance?.Tables[0].Rows.Count)
            {
                // 2 digits left and right of ref - hex!
                var numbers = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.RZahl).ToString();
                amountOfReflexesLeft = int.Parse(numbers[0].ToString(), NumberStyles.AllowHexSpecifier);
                amountOfReflexesRight = int.Parse(numbers[1].ToString(), NumberStyles.AllowHexSpecifier);
            }

            // The tuple is returned left-first into fields named (lCount, rCount), so lCount
            // holds the count parsed from the first character and rCount the count from the
            // second.
            return (amountOfReflexesLeft, amountOfReflexesRight);
        }
        #endregion methods
    }
}
