/*
 * Reads the DRATELIO columns of a table row. The class stands in System.Data beside DataRow, so
 * that every file that reads rows finds it without a using of its own.
 */
using System.Globalization;
using DratelioDatabase.Enums;

namespace System.Data
{
    public static class DratelioDataRowExtensions
    {
        private static readonly string[] s_timeFormats = { @"h\:mm", @"h\:mm\:ss" };

        /// <summary>
        /// A column that the row's table lacks gives null; an empty number, date or logical gives
        /// DBNull.
        /// </summary>
        public static object GetValue(this DataRow row, ColumnName columnName)
        {
            var name = columnName.ToString();
            return row.Table.Columns.Contains(name) ? row[name] : null;
        }

        /// <summary>
        /// The day of Datum at the time of day in Zeit ("hh:mm" or "hh:mm:ss"). Without a date the
        /// result is the default DateTime; without a readable time it is midnight.
        /// </summary>
        public static DateTime GetCreateDateTime(this DataRow row)
        {
            if (!(row.GetValue(ColumnName.Datum) is DateTime date))
            {
                return default;
            }

            return TimeSpan.TryParseExact(row.GetValue(ColumnName.Zeit)?.ToString().Trim(), s_timeFormats, CultureInfo.InvariantCulture, out var time)
                ? date.Add(time)
                : date;
        }
    }
}
