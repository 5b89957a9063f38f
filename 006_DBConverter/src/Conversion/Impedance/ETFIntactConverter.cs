/*
 * Decodes the Eustachian tube function (ETF1) result for both ears from the concatenated number
 * string. The string is read in a fixed order: two channel volumes, six pressures alternating
 * right and left, then six curves, of which the first three belong to the right ear and the next
 * three to the left. The normative box from the first raw impedance row is shared by both ears.
 * After ConvertETF1 the unread tail of the string is exposed in RemainingNumbers for whatever
 * parses the data that follows it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Enums;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Enums;
using m_Enums = DratelioDatabase.Enums;
using Resource = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Impedance
{
	public class ETFIntactConverter
	{
		private readonly DataRow m_headInfoOfMeasurement;
		private readonly DataSet m_rawDataImpedance;
		private readonly bool m_isTouchTymp;
		private string m_numbers;
		public ETFIntactConverter(INumberCruncher numberCruncher, DataRow headInfoOfMeasurement, DataSet rawDataImpedance, bool isTouchTymp)
		{
			// Rejects a missing cruncher or header row, a data set with no tables, and a first
			// table with more than one row.
			if (null == numberCruncher || null == headInfoOfMeasurement || 0 == rawDataImpedance?.Tables.Count || 1 < rawDataImpedance?.Tables[0].Rows.Count)
			{
				MessageLogger.Log(LogLevel.Error, this, Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
				throw new ArgumentException(Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
			}
			m_rawDataImpedance = rawDataImpedance;
			m_headInfoOfMeasurement = headInfoOfMeasurement;
			// The string is read once here and consumed by ConvertETF1. A second call on the same
			// instance would continue from where the first one stopped.
			m_numbers = numberCruncher.GetCatenatedNumbers();
			m_isTouchTymp = isTouchTymp;
			RemainingNumbers = string.Empty;
		}

		/// <summary>
		/// Stays empty unless ConvertETF1 runs with a defined ear side.
		/// </summary>
		public string RemainingNumbers { get; private set; }
		protected int ScherhauferMax { get { return 9999; } }

		/// <summary>
		/// Both ears get the same NormativeBox instance. If the RThres value yields no box, both
		/// keep their default.
		/// </summary>
		protected (ETF1 left, ETF1 right) ConvertETF1NormativeBox(string idMeasurement)
		{
			var left = new ETF1{DratelioDBIDMessen = idMeasurement};
			var right = new ETF1 { DratelioDBIDMessen = idMeasurement };

			if (0 < m_rawDataImpedance.Tables.Count && 0 < m_rawDataImpedance.Tables[0].Rows.Count)
			{
				var normativeBox = m_rawDataImpedance.Tables[0].Rows[0].GetValue(ColumnName.RThres).ToString().GetNormativeBox();
				if (null != normativeBox)
				{
					left.NormativeBox = normativeBox;
					right.NormativeBox = normativeBox;
				}
			}
			return (left, right);
		}

		protected double GetETF1Pressure(ref string values)
		{
			var pressure = default(double);
			(pressure, values) = values.GetNumberAndRemainder(4);
			// The 9999 marker for "no value" is turned into a pressure of 0.0.
			if ((int)pressure == ScherhauferMax)
			{
				pressure = 0.0;
			}
			return pressure;
		}

		/// <summary>
		/// Right volume and then left volume are each 3 characters in hundredths, so 125 becomes
		/// 1.25. Six characters are skipped, and then six 4-character pressures fill curves 0 to 2,
		/// alternating right and left.
		/// </summary>
		protected (ETF1 left, ETF1 right) GetETF1s(ref string values, ETF1 etf1Left, ETF1 etf1Right)
		{
			(etf1Right.ChannelVolume, values) = values.GetNumberAndRemainder(3);
			etf1Right.ChannelVolume /= 100;
			(etf1Left.ChannelVolume, values) = values.GetNumberAndRemainder(3);
			etf1Left.ChannelVolume /= 100;
			values = values.Remove(0, 6);

			etf1Right.Curves[0] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			etf1Left.Curves[0] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			etf1Right.Curves[1] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			etf1Left.Curves[1] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			etf1Right.Curves[2] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			etf1Left.Curves[2] = new Etf1Data { Pressure = GetETF1Pressure(ref values) };
			return (etf1Left, etf1Right);
		}

		protected (IEnumerable<double> xValues, IEnumerable<double> yValues) ConvertETF1Curve(ref string xyValues)
		{
			double numberOfCoordinates;
			(numberOfCoordinates, xyValues) = xyValues.GetNumberAndRemainder(3);

			return ImpedanceExtensions.ConvertETFCurves((int)numberOfCoordinates, ref xyValues, 1, 100, 4, 3);
		}

		public ETF1[] ConvertETF1()
		{
			// With an undefined ear side nothing is consumed and an empty array is returned.
			var earSide = m_headInfoOfMeasurement.GetEarSide(m_Enums.ImpedanceType.ETF);
			if (EarSide.Undefined != earSide)
			{
				var normativeBoxes = ConvertETF1NormativeBox(m_headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString());
				var etf1Left = normativeBoxes.left;
				var etf1Right = normativeBoxes.right;

				(etf1Left, etf1Right) = GetETF1s(ref m_numbers, etf1Left, etf1Right);

				// All six curves are always read so the string position ends after the ETF block.
				// Curves 1 to 3 belong to the right ear and 4 to 6 to the left.
				var xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues1Curve = xyValues.xValues;
				var yValues1Curve = xyValues.yValues;

				xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues2Curve = xyValues.xValues;
				var yValues2Curve = xyValues.yValues;

				xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues3Curve = xyValues.xValues;
				var yValues3Curve = xyValues.yValues;

				xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues4Curve = xyValues.xValues;
				var yValues4Curve = xyValues.yValues;

				xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues5Curve = xyValues.xValues;
				var yValues5Curve = xyValues.yValues;

				xyValues = ConvertETF1Curve(ref m_numbers);
				var xValues6Curve = xyValues.xValues;
				var yValues6Curve = xyValues.yValues;

				// An ear is kept only if at least one of its three curves has points. Otherwise
				// null is passed to the merge.
				if (ExistSetableValues(xValues4Curve, xValues5Curve, xValues6Curve))
				{
					etf1Left = SetValue4OneSide(etf1Left, EarSide.Left, m_headInfoOfMeasurement, xValues4Curve, yValues4Curve, xValues5Curve, yValues5Curve, xValues6Curve, yValues6Curve);
					etf1Left.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
				}
				else
				{
					etf1Left = null;
				}

				if (ExistSetableValues(xValues1Curve, xValues2Curve, xValues3Curve))
				{
					etf1Right = SetValue4OneSide(etf1Right, EarSide.Right, m_headInfoOfMeasurement, xValues1Curve, yValues1Curve, xValues2Curve, yValues2Curve, xValues3Curve, yValues3Curve);
					etf1Right.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;
				}
				else
				{
					etf1Right = null;
				}
				RemainingNumbers = m_numbers;
				// The session's ear side decides which of the two ears end up in the result.
				return earSide.MergeLeftAndRightMeasurement(etf1Left, etf1Right).ToArray();
			}
			return new ETF1[0];
		}

		private bool ExistSetableValues(IEnumerable<double> xAxisData0, IEnumerable<double> xAxisData1, IEnumerable<double> xAxisData2)
		{
			return xAxisData0.Any() || xAxisData1.Any() || xAxisData2.Any();
		}

		protected ETF1 SetValue4OneSide(ETF1 etf1, EarSide earSide, DataRow headInfoOfMeasurement, IEnumerable<double> xAxisCoordinates1Curve, IEnumerable<double> yAxisCoordinates1Curve, IEnumerable<double> xAxisCoordinates2Curve, IEnumerable<double> yAxisCoordinates2Curve, IEnumerable<double> xAxisCoordinates3Curve, IEnumerable<double> yAxisCoordinates3Curve)
		{
			etf1.EarSide = earSide;
			// The frequency is fixed at 226, and the curve point counts are taken from the length
			// of the x data.
			etf1.Frequency = 226;

			if (m_isTouchTymp)
			{
				etf1.ValsalvaFirst = IsValsalvaFirst();
			}

			etf1.Curves[0].XAxisData = xAxisCoordinates1Curve.ToArray();
			etf1.Curves[0].YAxisData = yAxisCoordinates1Curve.ToArray();
			etf1.Curves[0].NumberOfPoints = etf1.Curves[0].XAxisData.Length;

			etf1.Curves[1].XAxisData = xAxisCoordinates2Curve.ToArray();
			etf1.Curves[1].YAxisData = yAxisCoordinates2Curve.ToArray();
			etf1.Curves[1].NumberOfPoints = etf1.Curves[1].XAxisData.Length;

			etf1.Curves[2].XAxisData = xAxisCoordinates3Curve.ToArray();
			etf1.Curves[2].YAxisData = yAxisCoordinates3Curve.ToArray();
			etf1.Curves[2].NumberOfPoints = etf1.Curves[2].XAxisData.Length;
			return etf1;
		}

		private bool IsValsalvaFirst()
		{
			// Only the fourth character of the Bemerk comment matters. A comment shorter than four
			// characters gives false, a fourth character of 'I' gives false, and any other
			// character gives true.
			var comment = m_headInfoOfMeasurement.GetValue(ColumnName.Bemerk).ToString();
			return 3 < comment.Length && 'I' != comment[3];
		}
	}
}
