/*
 * Decodes the fixed-width digit string of a Eustachian tube function test on a perforated eardrum
 * into per-ear ETF2 results. The string is consumed front to back through the shared m_numbers
 * field: first two 3-character point counts (right, then left), then the right ear's block, then
 * the left ear's block. Each block holds six 4-character pressures followed by its curve points.
 * The constructor captures the string, the measurement id and the tested side, and ConvertETF2
 * then reads everything in one pass. A second call would start at whatever is left of the string.
 */
using System;
using System.Linq;
using System.Data;
using DBConverter.Enums;
using DBConverter.Properties;
using DRATELIO.SybeNo.Class;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;

namespace DBConverter.Conversion.Impedance
{
  /// <summary>
  /// Convert all ETF2 items.
  /// </summary>
  public class ETFPerforatedConverter
  {
    #region fields

    /// <summary>
    /// Unread part of the digit string; every parse step replaces it with its remainder, so the
    /// reading order decides which value lands where.
    /// </summary>
    private string m_numbers;
    /// <summary>
    /// Side taken from the ETF token of the header's Wandler column; Undefined makes ConvertETF2
    /// return an empty array without reading anything.
    /// </summary>
    private readonly EarSide m_earSide = EarSide.Undefined;
    private readonly string m_dratelioDbIdMessen;

    #endregion fields

    #region constructor


    /// <summary>
    /// Initializes a new instance of the <see cref="ETFPerforatedConverter"/> class.
    /// </summary>
    /// <param name="numbers"></param>
    /// <param name="headInfoOfMeasurement">not ValueType.</param>
    /// <exception cref="ArgumentException">Resources.DB10.</exception>
    public ETFPerforatedConverter(string numbers, DataRow headInfoOfMeasurement)
    {
      // A null row or an empty digit string is logged and rejected with an ArgumentException
      // before any field is set.
      if ((null == headInfoOfMeasurement) || (numbers.IsNullOrEmpty()))
      {
        var ae = new ArgumentException(Resources.DB10);
        MessageLogger.Log(LogLevel.Error, this, ae);
        throw ae;
      }

      this.m_numbers = numbers;
      this.m_dratelioDbIdMessen = headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString();
      this.m_earSide = headInfoOfMeasurement.GetEarSide(ImpedanceType.ETF);
    }

    #endregion constructor

    #region protected

    /// <summary>
    /// Reads the next 3 characters of m_numbers as a point count, e.g. " 12" gives 12, and advances
    /// m_numbers past them; the returned remainder is that same advanced string.
    /// </summary>
    protected (int amount, string remainingNumbers) GetAmountOfXyValues(string numbers)
    {
      var (amount, remainderingNumbers) = this.m_numbers.GetNumberAndRemainder(3);
      this.m_numbers = remainderingNumbers;
      return ((int)amount, this.m_numbers);
    }

    /// <summary>
    /// Fills three open/close pairs by reading alternating 4-character pressures, open first, so
    /// the block uses 24 characters; the advanced string comes back through numbers.
    /// </summary>
    protected (OpenCloseListValues[] open, OpenCloseListValues[] close) GetOpenCloseValues(ref string numbers)
    {
      var open = new OpenCloseListValues[3];
      var close = new OpenCloseListValues[open.Length];

      for (int i = 0; i < open.Length; i++)
      {
        (open[i].Pressure, numbers) = numbers.GetNumberAndRemainder(4);
        (close[i].Pressure, numbers) = numbers.GetNumberAndRemainder(4);
      }

      return (open, close);
    }

    protected ETF2 ConvertEtf2OfOneSide(int amountXYValues, ref string numbers)
    {
      ETF2 instance = null;

      // With no points the side is skipped and null is returned, leaving numbers untouched.
      if (0 < amountXYValues)
      {
        instance = new ETF2 { DratelioDBIDMessen = this.m_dratelioDbIdMessen };
        (instance.OpenList, instance.CloseList) = this.GetOpenCloseValues(ref numbers);

        // Each point is a 3-character x followed by a 4-character y; x is divided by 10, so "125"
        // becomes 12.5, while y is kept as read.
        var (xValues, yValues) = amountXYValues.ConvertETFCurves(ref numbers, xDivider: 10, yDivider: 1, 3, 4);
        instance.XAxisData = xValues.ToArray();
        instance.YAxisData = yValues.ToArray();

        // Start pressure is the first y value rounded to a multiple of 25, e.g. -37 gives -1.48,
        // then -1 and -25; test duration is the last x value. First and Last always find an
        // element because amountXYValues is above zero here.
        instance.StartPressure = instance.YAxisData.First().RoundTo(25);
        instance.TestDuration = instance.XAxisData.Last();

        instance.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
      }

      return instance;
    }
    #endregion protected

    #region public

    public ETF2[] ConvertETF2()
    {
      ETF2 right = null;
      ETF2 left = null;

      // Both counts are read before either block, and the right block is parsed before the left
      // because the blocks follow each other in that order in the string.
      if (EarSide.Undefined != this.m_earSide)
      {
        var (amountXYValuesRechts, remainingNumbers) = this.GetAmountOfXyValues(this.m_numbers);
        this.m_numbers = remainingNumbers;
        var (amountXYValuesLinks, remainingNumbersLinks) = this.GetAmountOfXyValues(this.m_numbers);
        this.m_numbers = remainingNumbersLinks;

        if (0 < amountXYValuesRechts)
        {
          // Passing the field by ref lets the right block's parsing advance m_numbers, so the left
          // block starts where the right one ends.
          right = this.ConvertEtf2OfOneSide(amountXYValuesRechts, ref this.m_numbers);
          right.EarSide = EarSide.Right;
        }

        // A side with data is still dropped by the merge when m_earSide does not include it; the
        // merged array lists left before right.
        if (0 < amountXYValuesLinks)
        {
          left = this.ConvertEtf2OfOneSide(amountXYValuesLinks, ref this.m_numbers);
          left.EarSide = EarSide.Left;
        }
      }

      // Get requested earSide.
      return m_earSide.MergeLeftAndRightMeasurement(left, right).ToArray();
    }
    #endregion public
  }
}
