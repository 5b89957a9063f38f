/*
 * Joins the curve field rows of one measurement into a single digit string that the converters
 * read left to right. Each row becomes a four-character ordinal prefix followed by its field text.
 * GetAllNumbers then removes the prefix, reads a 4-character length at the start of the field and
 * pads the rest with blanks to that length, so fixed-width values stay in place across row
 * boundaries. A '!' in the header's Bemerk text marks the ordinals as hexadecimal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DBConverter.Enums;
using DRATELIO.Common.Logging.Enums;
using DBConverter.Properties;
using DRATELIO.SybeNo.Class;
using DratelioDatabase.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;

namespace DBConverter.Conversion.Impedance
{
  public class NumberCruncher : INumberCruncher
  {
    #region constructor

    private readonly DataRow m_headInfoOfMeasurement;
    private readonly DataSet m_rawData;

    /// <summary>
    /// Width of both the ordinal prefix and the length field at the start of each row's text.
    /// </summary>
    private const int m_lengthOrdinalNumber = 4;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="headInfoOfMeasurement">not ValueType.</param>
    /// <param name="rawDataNumbers">not ValueType.</param>
    /// <exception cref="ArgumentException">Resources.DB10.</exception>
    public NumberCruncher(DataRow headInfoOfMeasurement, DataSet rawDataNumbers)
    {
      // Throws after logging when the header row is missing or the DataSet has no tables.
      if (null == headInfoOfMeasurement || 0 >= rawDataNumbers?.Tables.Count)
      {
        var ae = new ArgumentException(Resources.DB10);
        MessageLogger.Log(LogLevel.Error, this, Resources.DB10);
        throw ae;
      }

      this.m_headInfoOfMeasurement = headInfoOfMeasurement;
      this.m_rawData = rawDataNumbers;
    }

    #endregion constructor

    #region public methods

    #endregion public methods

    #region protected

    public string GetCatenatedNumbers()
    {
      return GetAllNumbers(this.GetSortedListOfNumberRows(), m_lengthOrdinalNumber);
    }

    protected IEnumerable<string> GetSortedListOfNumberRows()
    {
      
      // Rows are taken in the table's own order; the ordinal is only formatted into the prefix
      // here.
      foreach (DataRow row in m_rawData.Tables[0].Rows)
      {
        var ordinalNumberOfRowAsString = row.GetValue(ColumnName.FeNr).ToString();
        ordinalNumberOfRowAsString = GetOrdinalNumberOfRow(this.AreRowNumberInHex(), ordinalNumberOfRowAsString);
        var fieldOfRow = row.GetValue(ColumnName.Feld).ToString();

        yield return ordinalNumberOfRowAsString + fieldOfRow;
      }
    }

    protected string GetOrdinalNumberOfRow(bool numberOfRowInHex, string ordinalNumberOfRow)
    {
      int key;

      if (numberOfRowInHex)
      {
        (key, ordinalNumberOfRow) = ordinalNumberOfRow.HexNumber2Int(ordinalNumberOfRow.Length);
      }
      else
      {
        double value;
        (value, ordinalNumberOfRow) = ordinalNumberOfRow.GetNumberAndRemainder(ordinalNumberOfRow.Length);
        key = (int)value;
      }

      // Right-aligned to four characters, e.g. hex "1A" becomes "  26" and decimal "7" becomes "
      // 7".
      ordinalNumberOfRow = $"{key,4}";

      return ordinalNumberOfRow;
    }

    protected string GetAllNumbers(IEnumerable<string> listOfNumbers, int lengthPrefixNumber)
    {
      var text = string.Empty;

      foreach (var field in listOfNumbers)
      {
        var wrkField = field.Substring(lengthPrefixNumber, field.Length - lengthPrefixNumber);

        // Cut the number with provided length.
        double value;
        (value, wrkField) = wrkField.GetNumberAndRemainder(lengthPrefixNumber);
        int number = (int)value;

        // NOte: The length of number after cutting may be shorter than the length of string. E.g ("-" is one chracter)
        var difference = number - wrkField.Length;
        // Example: field "  10-5 3" gives length 10 and text "-5 3", which is padded with six
        // blanks to ten characters; text longer than the length is kept whole.
        if ((0 < difference))
        {
          wrkField += new string(' ', difference);
        }

        text += wrkField;
      }

      return text;
    }

    protected bool AreRowNumberInHex()
    {
      var specialMerkmal = this.m_headInfoOfMeasurement.GetValue(ColumnName.Bemerk).ToString();
      // Any '!' anywhere in Bemerk switches all rows to hexadecimal ordinals; the flag is read
      // again for every row.
      return 0 <= specialMerkmal.IndexOf('!');
    }
    #endregion protected
  }
}
