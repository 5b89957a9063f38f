/*
 * Decodes reflex decay results from one concatenated digit string supplied by the number cruncher.
 * The string holds 28 measurement slots: the first 14 are the right ear and the rest the left, and
 * within each side ipsi and contra alternate. Every helper cuts its field off the front of the
 * string passed by ref, so the calls must run in exactly the order the fields are stored. A
 * session without a defined ear side throws a FormatException instead of returning data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBConverter.Enums;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using m_Enums = DratelioDatabase.Enums;
using m_OperatorSettings = DBConverter.Settings.ConversionSettings;
using Resource = DBConverter.Properties.Resources;

namespace DBConverter.Conversion.Impedance
{
	public class DecayConverter
	{
		private readonly INumberCruncher m_numberCruncher;
		private readonly DataRow m_headInfoOfMeasurement;

		public DecayConverter(INumberCruncher numberCruncher, DataRow headInfoOfMeasurement)
		{
			if (null == headInfoOfMeasurement || null == numberCruncher)
			{
				MessageLogger.Log(LogLevel.Error, this, Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
				throw new ArgumentException(Resource.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
			}

			m_headInfoOfMeasurement = headInfoOfMeasurement;
			m_numberCruncher = numberCruncher;
		}

		/// <summary>
		/// A raw decay of 9999 or more is treated as no value and becomes null.
		/// </summary>
		protected int ScherhauferMax { get { return 9999; } }

		public ReflexDecay[] ConvertDecay()
		{
			var decays = new List<ReflexDecay>();

			var earSide = m_headInfoOfMeasurement.GetEarSide(m_Enums.ImpedanceType.DEC);
			if (EarSide.Undefined == earSide)
			{
				var errorMessage = $"{Resource.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString())}\nCan't convert Decay measurement.";
				MessageLogger.Log(LogLevel.Error, GetType(), errorMessage);
				throw new FormatException(errorMessage);
			}

			string mesurementValues = m_numberCruncher.GetCatenatedNumbers();
			// Slot index 0 to 13 is the right ear and 14 to 27 the left.
			const int numberOfMeasurements = 28;
			const int numberOfMeasurementsPerSide = numberOfMeasurements / 2;
			for (int indexMeasure = 0; indexMeasure < numberOfMeasurements; indexMeasure++)
			{
				// The 3-digit point count is always consumed. A slot with zero points holds
				// nothing else and is skipped, so the next slot starts right after it.
				int numberOfCurvePoints = GetNumberOfCurvePoints(ref mesurementValues);
				if (0 < numberOfCurvePoints)
				{
					decays.Add(SetReflexDecay(numberOfCurvePoints, numberOfMeasurementsPerSide, indexMeasure, ref mesurementValues));
				}
			}
			return decays.ToArray();
		}

		/// <summary>
		/// Reads one slot in stored order: level, frequency, pressure and decay (4 characters
		/// each), one skipped character, a 4-character stimulus type, then the curve points. For
		/// example, indexMeasure 13 gives Right and IPSI, while 14 gives Left and CONTRA.
		/// </summary>
		protected ReflexDecay SetReflexDecay(int numberOfCurvePoints, int maxMeasurements4OneSide, int indexMeasure, ref string numbers)
		{
			var reflexDecays = new ReflexDecay { NumberOfPoints = numberOfCurvePoints };

			reflexDecays.EarSide = maxMeasurements4OneSide > indexMeasure ? EarSide.Right : EarSide.Left;

			reflexDecays.DratelioDBIDMessen = m_headInfoOfMeasurement.GetValue(m_Enums.ColumnName.IdMessen).ToString();
			reflexDecays.Level = GetLevel(ref numbers);
			reflexDecays.Frequency = GetFrequency(ref numbers);
			reflexDecays.Pressure = GetPressure(ref numbers);
			reflexDecays.Decay = GetDecay(ref numbers);

			reflexDecays.Mode = GetMode(indexMeasure);
			reflexDecays.IsReversed = SettingsManager.Get<m_OperatorSettings>().ReflexDecayIsReversed;
			reflexDecays.ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged;

			// Discards the single character between the decay field and the stimulus type.
			numbers = numbers.Remove(0, 1);
			reflexDecays.StimulusType = GetStimulusType(ref numbers);

			var curvePoints = GetCurvePoints(numberOfCurvePoints, ref numbers);
			var xAxisCoordinates1Curve = curvePoints.xValues;
			var yAxisCoordinates1Curve = curvePoints.yValues;
			reflexDecays.XAxisData = xAxisCoordinates1Curve.ToArray();
			reflexDecays.YAxisData = yAxisCoordinates1Curve.ToArray();
			reflexDecays.Duration = GetDuration(xAxisCoordinates1Curve);

			return reflexDecays;
		}

		protected static int GetNumberOfCurvePoints(ref string numbers)
		{
			var tupel = numbers.GetNumberAndRemainder(3);
			var result = tupel.value;
			numbers = tupel.remainder;
			return (int)result;
		}

		protected static double GetLevel(ref string numbers)
		{
			var tupel = numbers.GetNumberAndRemainder(4);
			var result = tupel.value;
			numbers = tupel.remainder;
			// The field is stored in tenths, so 855 becomes 85.5.
			return result / 10.0;
		}

		protected static int GetFrequency(ref string numbers)
		{
			var tupel = numbers.GetNumberAndRemainder(4);
			var result = tupel.value;
			numbers = tupel.remainder;
			return (int)result;
		}

		protected static double GetPressure(ref string numbers)
		{
			var tupel = numbers.GetNumberAndRemainder(4);
			var result = tupel.value;
			numbers = tupel.remainder;
			return result;
		}

		protected double? GetDecay(ref string numbers)
		{
			double? decay;
			(decay, numbers) = numbers.GetNumberAndRemainder(4);
			// A null decay also fails the comparison and stays null. For example, 9999 gives null
			// and 120 gives 120.
			return ScherhauferMax > decay ? decay : (double?)null;
		}

		protected static ReflexMode GetMode(int numberOfMode)
		{
			// An even slot index gives IPSI and an odd one gives CONTRA, e.g. index 0 gives
			// (0+1)%2 == 1, which is IPSI.
			return 1 == ((numberOfMode + 1) % 2) ? ReflexMode.IPSI : ReflexMode.CONTRA;
		}

		protected static StimulusType GetStimulusType(ref string numbers)
		{
			// The stimulus is stored as 4 characters of text, and any padding spaces are trimmed
			// before mapping.
			var text = numbers.Substring(0, 4).Trim();
			numbers = numbers.Remove(0, 4);
			return text.ConvertStimulusType2Enum();
		}

		protected (IEnumerable<double> xValues, IEnumerable<double> yValues) GetCurvePoints(int numberOfCurvePoints, ref string numbers)
		{
			var xCoordinates = new List<double>();
			var yCoordinates = new List<double>();

			// The post-decrement makes the loop run exactly numberOfCurvePoints times. Each point
			// is a 4-character hex time followed by a 3-character amplitude in tenths.
			while (0 < numberOfCurvePoints--)
			{
				//Get the point at timeMs
				double xValue;
				(xValue, numbers) = numbers.HexNumber2Int(4);
				xCoordinates.Add(xValue);

				//Get the point at amittanceDaPa
				double yValue;
				(yValue, numbers) = numbers.GetNumberAndRemainder(3);
				yValue /= 10.0;
				yCoordinates.Add(yValue);
			}

			return (xCoordinates, yCoordinates);
		}

		/// <summary>
		/// Rounds the last time value (in ms) to 5-second steps. Example: 23500 gives a floor of
		/// 20000, which is 20, and the remainder of 3500 adds 5 for a result of 25. 28000 gives
		/// 20+5+5 = 30. A last value of 0 gives the default of 10. Last() needs a non-empty
		/// sequence, which holds here because slots with zero points are never decoded.
		/// </summary>
		protected static double GetDuration(IEnumerable<double> timeValues)
		{
			const double defaultDuration = 10;
			if (null != timeValues)
			{
				var timeInMs = timeValues.Last();
				if (0 < Math.Abs(timeInMs))
				{
					var durationFloor = (Math.Truncate(timeInMs / 10000) * 10000); // durationFloor is e.g. 20000, 30000
					var remainder = timeInMs - durationFloor;
					const double decimalPlacesOffset = 1 / 1000.0;
					var duration = durationFloor * decimalPlacesOffset;
					if (2000 < remainder) { duration += 5; }
					if (7000 < remainder) { duration += 5; }
					return duration;
				}
			}
			return defaultDuration;
		}
	}
}
