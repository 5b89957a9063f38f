/*
 * Static helpers that turn raw database values into typed values. They cover integer parsing with
 * logging, a cleaned device name, the per-ear level column, level scaling, and mappings from short
 * codes to conduction types and to frequencies in Hz. The converter base, IntensityPairHandler and
 * ResultsHandler call them for each row.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DBConverter.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;
using DBResources = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// Provides extension methods for audiometry related classes, e.g. <see cref="DataRow"/>.
    /// </summary>
    internal static class AudiometryExtensions
    {
        #region methods

        /// <summary>
        /// Gets the value from the <see cref="DataRow"/> by using the given <see cref="ColumnName"/> as <see cref="int"/>.
        /// </summary>
        /// <param name="dataRow">The <see cref="DataRow"/> from which the value extracted.</param>
        /// <param name="columnName">The column name of the value which shall be extracted.</param>
        /// <returns>The extracted <see cref="int"/> value. Otherwise <see langword="null"/>.</returns>
        public static int? GetValueAsInt(this DataRow dataRow, ColumnName columnName)
        {
            // The text is trimmed before parsing, so padded digits parse. An empty, non-numeric or
            // out-of-range value logs DB06 and returns null, and the caller chooses the fallback.
            if (int.TryParse(dataRow.GetValue(columnName).ToString().Trim(), out var intValue))
            {
                return intValue;
            }

            MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, typeof(AudiometryExtensions), DBResources.ResourceManager.GetString(ErrorCodeEnum.DB06.ToString()));

            return null;
        }

        /// <summary>
        /// Gets the name of the device and normlize it into the DRATELIO internal name.
        /// Control characters are removed and leading digits are cut off to get the good device name.
        /// </summary>
        /// <param name="headInfoOfMeasurement">The <see cref="DataRow"/> from which the value extracted.</param>
        public static string GetDeviceName(this DataRow headInfoOfMeasurement)
        {
            var deviceName = headInfoOfMeasurement.GetValue(ColumnName.MGeraet)?.ToString();

            //Check field. DB value will contain garbage in case of a wrong DB.
            if(deviceName == null ||  deviceName.ToCharArray().ElementAtOrDefault(0) < ' ') //unkown
            {
                // Reached for a null value, for an empty text (ElementAtOrDefault gives '\0',
                // which is below space) or for text whose first character is a control character.
                return string.Empty;
            }

            return Regex.Replace(deviceName, "[\\u0000-\\u001F]", string.Empty).TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        /// <summary>
        /// Gets the column name for the measurement level column by the given ear side.
        /// </summary>
        /// <param name="earSide">The ear side.</param>
        public static ColumnName GetColumnNameLevel(this EarSide earSide)
        {
            // Every side other than Right, including Binaural and Undefined, maps to the PegelBl
            // column.
            return EarSide.Right == earSide ? ColumnName.PegelRt : ColumnName.PegelBl;
        }

        /// <summary>
        /// Calculates the level by the given value in the measurement DB.
        /// </summary>
        /// <param name="rawLevel">The raw level value.</param>
        public static int CalculateLevel(this int rawLevel)
        {
            // Each raw step is worth half a unit, with an offset of -20: raw 100 gives 30 and raw
            // 0 gives -20. The cast truncates toward zero, so raw 41 (0.5) and raw 39 (-0.5) both
            // give 0.
            return (int)(rawLevel * 0.5 - 20);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An empty code counts as AC, while a null code or
        /// any unlisted code gives None.
        /// </summary>
        public static ConductionTypes ToConductionType(this string conductionTypeName)
        {
            switch (conductionTypeName)
            {
                case "LL": // Luftleitung
                case "AC":
                case "CA":
                case "Po":
                case "PP":
                case "LG":
                    return ConductionTypes.AC;
                case "KL": // Knochenleitung
                case "BC":
                case "Ko"://Knochen
                case "BG":
                case "CO":
                case "PK":
                    return ConductionTypes.BC;
                case "FF": //Freifeld
                    return ConductionTypes.FF;
                case "IP": //Impedance
                case "EH":
                    return ConductionTypes.IP;
                case "":
                    return ConductionTypes.AC;
                default:
                    return ConductionTypes.None;
            }
        }

        public static int ToFrequency(this string frequencyName)
        {
            switch (frequencyName)
            {
                case "T1":
                case "P1":
                case "I1": //Impedanz
                case "C1":
                case "G1":
                case "F1":
                    return 125;

                case "T2":
                case "P2":
                case "I2": //Impedanz
                case "C2":
                case "G2":
                case "F2":
                    return 250;

                case "T3":
                case "P3":
                case "I3": //Impedanz
                case "C3":
                case "G3":
                case "F3":
                    return 500;

                case "T4":
                case "P4":
                case "I4": //Impedanz
                case "C4":
                case "G4":
                case "F4":
                    return 750;

                case "T5":
                case "P5":
                case "I5": //Impedanz
                case "C5":
                case "G5":
                case "F5":
                    return 1000;

                case "T6":
                case "P6":
                case "I6": //Impedanz
                case "C6":
                case "G6":
                case "F6":
                    return 1500;

                case "T7":
                case "P7":
                case "I7": //Impedanz
                case "C7":
                case "G7":
                case "F7":
                    return 2000;

                case "T8":
                case "P8":
                case "I8": //Impedanz
                case "C8":
                case "G8":
                case "F8":
                    return 3000;

                case "T9":
                case "P9":
                case "I9": //Impedanz
                case "C9":
                case "G9":
                case "F9":
                    return 4000;

                case "T10":
                case "P10":
                case "I10": //Impedanz
                case "C10":
                case "G10":
                case "F10":
                    return 6000;

                case "T11":
                case "P11":
                case "I11": //Impedanz
                case "C11":
                case "G11":
                case "F11":
                    return 8000;

                case "T12":
                case "P12":
                case "C12":
                case "G12":
                case "F12":
                    return 9000;

                case "T13":
                case "P13":
                case "C13":
                case "G13":
                case "F13":
                    return 10000;

                case "T14":
                case "P14":
                case "C14":
                case "G14":
                case "F14":
                    return 11200;

                case "T15":
                case "P15":
                case "C15":
                case "G15":
                case "I15": //Impedanz
                case "F15":
                    return 12500;

                case "T16":
                case "P16":
                case "C16":
                case "G16":
                case "F16":
                    return 14000;

                case "T17":
                case "P17":
                case "C17":
                case "G17":
                case "F17":
                    return 16000;

                default:
                    return 0;
            }
        }

        #endregion methods
    }
}
