/*
 * Reads the tables of a dBase database directory (<name>.dbf, with memo texts from <name>.dbt)
 * into a DataSet that holds one table with the rows a where clause selects. The where clause is
 * built with SqlStringFactory and evaluated as an ADO.NET row filter. Text is decoded with the
 * code page that the file's language driver byte names (OEM 850 when it names none of 437 and
 * 1252) and loses its trailing blanks. Numbers become double, dates DateTime and logicals bool;
 * blank or unreadable values of those types become DBNull. Deleted records are skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace DBHandlers
{
    public class DbaseDbHandler
    {
        private const int DefaultMemoBlockSize = 512;

        private readonly string m_dbDirPath;

        static DbaseDbHandler()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public DbaseDbHandler(string dbDirPath)
        {
            m_dbDirPath = dbDirPath;
        }

        /// <summary>
        /// Reads the table dbfName; a null or empty where clause keeps every row.
        /// </summary>
        public DataSet GetData(string dbfName, string whereClause)
        {
            var table = ReadTable(dbfName);
            var dataSet = new DataSet();
            dataSet.Tables.Add(string.IsNullOrEmpty(whereClause)
                ? table
                : new DataView(table, whereClause, null, DataViewRowState.CurrentRows).ToTable(dbfName));
            return dataSet;
        }

        private DataTable ReadTable(string dbfName)
        {
            var data = File.ReadAllBytes(Path.Combine(m_dbDirPath, dbfName + ".dbf"));
            var recordCount = BitConverter.ToInt32(data, 4);
            var headerLength = BitConverter.ToUInt16(data, 8);
            var recordLength = BitConverter.ToUInt16(data, 10);
            var encoding = GetEncoding(data[29]);

            var table = new DataTable(dbfName);
            var fields = new List<(char Type, int Offset, int Length)>();
            var offset = 1;
            for (var descriptor = 32; data[descriptor] != 0x0D; descriptor += 32)
            {
                var name = Encoding.ASCII.GetString(data, descriptor, 11).Split('\0')[0];
                var type = (char)data[descriptor + 11];
                var length = data[descriptor + 16];
                table.Columns.Add(name, GetColumnType(type));
                fields.Add((type, offset, length));
                offset += length;
            }

            var memoPath = Path.Combine(m_dbDirPath, dbfName + ".dbt");
            var memo = fields.Exists(field => field.Type == 'M') && File.Exists(memoPath)
                ? File.ReadAllBytes(memoPath)
                : null;

            for (var record = 0; record < recordCount; record++)
            {
                var start = headerLength + record * recordLength;
                if (data[start] == '*')
                {
                    continue;
                }

                var values = new object[fields.Count];
                for (var i = 0; i < fields.Count; i++)
                {
                    var text = encoding.GetString(data, start + fields[i].Offset, fields[i].Length).TrimEnd(' ', '\0');
                    values[i] = GetValue(fields[i].Type, text, memo, encoding);
                }
                table.Rows.Add(values);
            }
            return table;
        }

        private static Type GetColumnType(char type)
        {
            switch (type)
            {
                case 'N':
                case 'F':
                    return typeof(double);
                case 'D':
                    return typeof(DateTime);
                case 'L':
                    return typeof(bool);
                default:
                    return typeof(string);
            }
        }

        private static object GetValue(char type, string text, byte[] memo, Encoding encoding)
        {
            switch (type)
            {
                case 'N':
                case 'F':
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                        ? (object)number
                        : DBNull.Value;
                case 'D':
                    return DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                        ? (object)date
                        : DBNull.Value;
                case 'L':
                    text = text.Trim().ToUpperInvariant();
                    return text == "T" || text == "Y"
                        ? true
                        : text == "F" || text == "N"
                            ? (object)false
                            : DBNull.Value;
                case 'M':
                    return GetMemo(text, memo, encoding);
                default:
                    return text;
            }
        }

        /// <summary>
        /// The field holds the number of the memo's first block. A dBase IV block starts with
        /// FF FF 08 00 and the memo's length (these 8 bytes included); a dBase III memo ends at 0x1A.
        /// </summary>
        private static string GetMemo(string blockNumberText, byte[] memo, Encoding encoding)
        {
            if (memo == null || !int.TryParse(blockNumberText, out var blockNumber) || blockNumber <= 0)
            {
                return string.Empty;
            }

            var blockSize = BitConverter.ToUInt16(memo, 20);
            var start = blockNumber * (blockSize == 0 ? DefaultMemoBlockSize : blockSize);
            if (memo[start] == 0xFF && memo[start + 1] == 0xFF && memo[start + 2] == 0x08 && memo[start + 3] == 0x00)
            {
                return encoding.GetString(memo, start + 8, BitConverter.ToInt32(memo, start + 4) - 8);
            }

            var end = Array.IndexOf(memo, (byte)0x1A, start);
            return encoding.GetString(memo, start, (end < 0 ? memo.Length : end) - start);
        }

        private static Encoding GetEncoding(byte languageDriver)
        {
            switch (languageDriver)
            {
                case 0x01:
                    return Encoding.GetEncoding(437);
                case 0x03:
                case 0x57:
                    return Encoding.GetEncoding(1252);
                default:
                    return Encoding.GetEncoding(850);
            }
        }

        /// <summary>
        /// Builds the where clauses of GetData. Text values are quoted with their quotes doubled;
        /// other values must be numbers and are written in invariant form.
        /// </summary>
        public static class SqlStringFactory
        {
            public static string Equal(string columnName, string value, bool isText)
            {
                return isText
                    ? $"[{columnName}] = '{value.Replace("'", "''")}'"
                    : $"[{columnName}] = {double.Parse(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)}";
            }

            public static string And(string left, string right)
            {
                return $"({left}) AND ({right})";
            }
        }
    }
}
