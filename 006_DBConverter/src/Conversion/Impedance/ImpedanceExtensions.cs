/*
 * Helpers for the fixed-width numeric text of the old database. They read signed decimal or hex
 * numbers of a given width and return the rest of the string, which callers feed back in to walk a
 * record from front to back. Other helpers parse a normative box from free text, read the tested
 * ear from the header's Wandler tokens, map stimulus names, merge per-ear results and round
 * pressures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.SybeNo.Class;
using DratelioDatabase.Enums;
using DBConverter.Enums;
using DBConverter.Properties;

namespace DBConverter.Conversion.Impedance
{
  public static class ImpedanceExtensions
  {
    #region public

    public static (double value, string remainder) GetNumber(this string numbers, int lengthNumber, bool cutNumber, int positionNumber)
    {      
      var cuttedNumber = string.Empty;
      
      for (var i = positionNumber; i < numbers.Length && i - positionNumber < lengthNumber; i++)
      {
        if (('-' == numbers[i] && cuttedNumber.Length == 0) ||
            (('0' <= numbers[i] && '9' >= numbers[i]) || '.' == numbers[i]))
        {
          cuttedNumber += numbers[i].ToString();
        }
        else if (' ' != numbers[i] && 0 < cuttedNumber.Length)
        {
          MessageLogger.Log(LogLevel.Warn, typeof(ImpedanceExtensions), $"The unexpected character '{numbers[i]}' occurs in\n'{numbers}'.");
          break;
        }
      }

      var valueDouble = 0 == cuttedNumber.Length ? 0d : Convert.ToDouble(cuttedNumber, CultureInfo.InvariantCulture);

      if (cutNumber)
      {
        // Throws when the string is shorter than lengthNumber.
        numbers = numbers.Substring(lengthNumber, numbers.Length - lengthNumber);
      }

      return (valueDouble, numbers);
    }

    /// <summary>
    /// Peeks at a number without consuming it; the string is left as it was.
    /// </summary>
    public static double GetNumber(this string numbers, int lengthNumber, int indexNumber)
    {
      return numbers.GetNumber(lengthNumber, false, indexNumber).value;
    }

    public static (double value, string remainder) GetNumberAndRemainder(this string numbers, int lengthNumber)
    {
      return numbers.GetNumber(lengthNumber, true, 0);
    }

    /// <summary>
    /// Needs exactly four numbers in the order minimum pressure, minimum volume, maximum pressure,
    /// maximum volume, e.g. "-200 0.3 100 1.5". Empty text or any other count is logged and gives
    /// null. Pressures go through int.Parse of the invariant text, so a pressure with a fraction
    /// such as 100.5 throws a FormatException.
    /// </summary>
    public static NormativeBox GetNormativeBox(this string normativeBoxAsString)
    {
      if (string.IsNullOrEmpty(normativeBoxAsString))
      {
        MessageLogger.Log(LogLevel.Error, typeof(ImpedanceExtensions), Resources.DB10);
        return null;
      }

      var boxData = SearchForDoubleValues(normativeBoxAsString);

      if (boxData.Length != 4)
      {
        MessageLogger.Log(LogLevel.Error, typeof(ImpedanceExtensions), Resources.DB12, null, "Wrong or missing data of normative box.");
        return null;
      }

      return new NormativeBox
      {
        MinPressure = int.Parse(boxData[0].ToString(CultureInfo.InvariantCulture)), 
        MinVolume = boxData[1],
        MaxPressure = int.Parse(boxData[2].ToString(CultureInfo.InvariantCulture)),
        MaxVolume = boxData[3]
      };
    }

    /// <summary>
    /// Takes every signed integer or decimal in order; a dot needs a digit on both sides, so ".5"
    /// yields 5 and "1e3" yields 1 and 3.
    /// </summary>
    static double[] SearchForDoubleValues(string numbers)
    {
      // Start at the first character on index 0 and increment by 1 to get the next character of the string.
      int index = 0;

      // Create a collection of double which is grater by 0 and includes decimal and - values.
      var mc = Regex.Matches(numbers, @"[+-]?\d+(\.\d+)?");


      // Create an array of doubles based on the count of collection items.
      double[] doubles = new double[mc.Count];

      // Fetch individual match as value and parse it as double and then assign it to the array
      foreach (Match match in mc)
      {
        doubles[index] = double.Parse(match.Value, CultureInfo.InvariantCulture);
        index++;
      }

      return doubles;
    }

    /// <summary>
    /// Reads the three first characters from table and returns the EarSide Enum.
    /// </summary>
    /// <param name="headInfoOfMeasurement"></param>
    /// <param name="impedanceType">TYM, DEC or ETF</param>
    /// <returns></returns>
    public static EarSide GetEarSide(this DataRow headInfoOfMeasurement, ImpedanceType impedanceType)
    {
      var earSide = EarSide.Undefined;

      // Check multi impedances type like "TYM-L ETF-RL"
      var impedanceTypesWithSide = GetOneTypesWithSide(headInfoOfMeasurement, impedanceType);

      if (impedanceTypesWithSide.IsNullOrEmpty())
      {
        MessageLogger.Log(LogLevel.Error, typeof(ImpedanceExtensions), Resources.DB02);
        return EarSide.Undefined;
      }

      // The side is whatever follows the type name in the token, e.g. "TYM-L ETF-RL" for ETF gives
      // "-RL" and Both; any other suffix, including none, leaves Undefined.
      var sideAsString = impedanceTypesWithSide.Substring(impedanceType.ToString().Length);
      switch (sideAsString)
      {
        case "-L":
          earSide = EarSide.Left;
          break;

        case "-R":
          earSide = EarSide.Right;
          break;

        case "-RL":
          earSide = EarSide.Both;
          break;
      }

      return earSide;
    }

    static string GetOneTypesWithSide(DataRow headInfoOfMeasurement, ImpedanceType impedanceType)
    {
      // Tokens are split on single spaces and the first token containing the type name wins; no
      // match returns an empty string.
      var split = headInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Split(' ');
      string result = "";

      foreach (var item in split)
      {
        if (0 <= item.IndexOf(impedanceType.ToString()))
        {
          result = item;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Treats the first lengthNumber characters as hexadecimal, e.g. "1A" gives 26; text that is
    /// not hex is logged and thrown as a FormatException, and Substring throws when the string is
    /// too short.
    /// </summary>
    public static (int value, string remainder) HexNumber2Int(this string numbers, int lengthNumber)
    {
      var numberAsString = numbers.Substring(0, lengthNumber);
      var remainder = numbers.Substring(lengthNumber, numbers.Length - lengthNumber);

      if (!int.TryParse(numberAsString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int valueInt))
      {
        var fe = new FormatException($"Can't convert '{numberAsString}' to an integer.");
        MessageLogger.Log(LogLevel.Error, typeof(ImpedanceExtensions), Resources.DB06, fe);
        throw fe;
      }

      return (valueInt, remainder);
    }

    /// <summary>
    /// Convert the string value to StimulusType enum.
    /// </summary>
    /// <param name="nameOfStimulusType">Sample 'WB'.</param>
    /// <returns>Returns an invalid StimulusType when string not available.</returns>
    public static StimulusType ConvertStimulusType2Enum(this string nameOfStimulusType)
    {
      // Starts at headset SoFast and wideband headset.
      if (true == Int32.TryParse(nameOfStimulusType, out int key))
      {
        // Integer text counts as a pure tone when above zero, e.g. "1000", and as None otherwise.
        return 0 < key ? StimulusType.PureTone : StimulusType.None;
      }
      else
      {
        // Names go through Enum.TryParse, which matches case-sensitively here; WB and unknown
        // names both become None.
        if (Enum.TryParse(nameOfStimulusType, out StimulusType enumOfStimulusType))
        {
          return ((StimulusType.WB == enumOfStimulusType) ? StimulusType.None : enumOfStimulusType);
        }

        return StimulusType.None;
      }
    }

    /// <summary>
    /// Collects left before right, each only when the side includes it and the value is not null;
    /// Undefined yields an empty list.
    /// </summary>
    public static IEnumerable<T> MergeLeftAndRightMeasurement<T>(this EarSide earSide, T etfLeft, T etfRight)
    {
      var measurements = new List<T>();

      if ((EarSide.Left == earSide || EarSide.Both == earSide))
      {
        if (null != etfLeft)
        {
          measurements.Add(etfLeft);
        }
      }

      if (EarSide.Right == earSide || EarSide.Both == earSide)
      {
        if (null != etfRight)
        {
          measurements.Add(etfRight);
        }
      }

      return measurements;
    }

    public static (IEnumerable<double> xValues, IEnumerable<double> yValues) ConvertETFCurves(this int amountOfCurvePoints, ref string xyValues, int xDivider, int yDivider, int numberOfDigitsXValue, int numberOfDigitsYValue)
    {
      var xValues = new List<double>();
      var yValues = new List<double>();

      // Each point takes numberOfDigitsXValue and then numberOfDigitsYValue characters, so with 3
      // and 4 and an x divider of 10, "050 -20" gives x 5.0 and y -20; ref hands the advanced
      // string back to the caller.
      for (int curveIndex = 0; curveIndex < amountOfCurvePoints; curveIndex++)
      {
        var (xValue, killme1) = xyValues.GetNumberAndRemainder(numberOfDigitsXValue);
        xyValues = killme1;
        xValues.Add(xValue / xDivider);

        var (yValue, killme2) = xyValues.GetNumberAndRemainder(numberOfDigitsYValue);
        xyValues = killme2;
        yValues.Add(yValue / yDivider);
      }

      return (xValues, yValues);
    }

    /// <summary>
    /// Round value to next multiple
    /// </summary>
    public static int RoundTo(this double value, int multiple)
    {
      // Math.Round rounds halves to even, so 37.5 with 25 gives 1.5, then 2 and 50, while 12.5
      // gives 0.5, then 0.
      return (int)Math.Round(value / multiple) * multiple;
    }
    #endregion public
  }
}
