/*
 * Standard used by the setup audiometer in CustomMaximumSetup. It offers a single standard named
 * "Dummy" for tone and speech and returns one fixed list of calibration entries for every
 * transducer. Level queries are answered with constants; only the extended range mode comes from
 * the real standard.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
	#region Using Directives
	using System.Collections.Generic;

	using ZALNERO.Common.GeneralHardware.Audiometer;
	using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
	#endregion

	internal class DummyStandard : IAudiometerStandard
	{
		#region Private Static Fields
		/// <summary>
		/// 31 frequencies from 125 Hz to 20000 Hz, used for the Pb and Hwn entries.
		/// </summary>
		private static readonly int[] Frequencies = { 125, 160, 200, 250, 315, 400, 500, 630, 750, 800, 1000, 1250, 1500, 1600, 2000, 2500, 3000, 3150, 4000, 5000, 6000, 6300, 8000, 9000, 10000, 11200, 12500, 14000, 16000, 18000, 20000 };

		/// <summary>
		/// Ce, ExtInput and Mask each get one entry per filter.
		/// </summary>
		private static readonly FilterType[] Filters = { FilterType.None, FilterType.A, FilterType.ENG };

		/// <summary>
		/// Built once in the static constructor and shared by all instances: 31 Pb, 31 Hwn, SinCap,
		/// 3 Ce, 3 ExtInput, 3 Mask and Bekesy make 73 entries.
		/// </summary>
		private static readonly List<CalibrationInfo> CalibrationList = new List<CalibrationInfo>();

		#endregion

		private readonly IAudiometerStandard realStandard;

		#region Construction
		static DummyStandard()
		{
			foreach (var frequencies in Frequencies)
			{
				AddCalibrationItem(SignalType.Pb, frequencies, FilterType.None);
			}

			foreach (var frequencies in Frequencies)
			{
				AddCalibrationItem(SignalType.Hwn, frequencies, FilterType.None);
			}

			AddCalibrationItem(SignalType.SinCap, 0, FilterType.None);

			foreach (var filterType in Filters)
			{
				AddCalibrationItem(SignalType.Ce, 0, filterType);
			}

			foreach (var filterType in Filters)
			{
				AddCalibrationItem(SignalType.ExtInput, 0, filterType);
			}

			foreach (var filterType in Filters)
			{
				AddCalibrationItem(SignalType.Mask, 0, filterType);
			}

			AddCalibrationItem(SignalType.Bekesy, 0, FilterType.None);
		}

		public DummyStandard(IAudiometerStandard realStandard)
		{
			this.realStandard = realStandard;
		}
		#endregion

		#region IAudiometerStandard Members
		public IEnumerable<string> ToneStandards
		{
			get
			{
				yield return "Dummy";
			}
		}

		public string CurrentToneStandard
		{
			get => "Dummy";
			set
			{
				// Only "Dummy" is accepted; any other name throws.
				if (value != "Dummy")
				{
					throw new System.ArgumentException("Standard not found");
				}
			}
		}

		public IEnumerable<string> SpeechStandards
		{
			get
			{
				yield return "Dummy";
			}
		}

		public string CurrentSpeechStandard
		{
			get => "Dummy";

			set
			{
				if (value != "Dummy")
				{
					throw new System.ArgumentException("Standard not found");
				}
			}
		}

		public LevelMode CalibrationMethod { get; set; }

		public PreferredCalibrationLevel PreferredCalibrationLevel { get; set; }

		public ExtendedRangeMode GetExtendedRangeMode(TransducerType transducer)
		{
			return realStandard.GetExtendedRangeMode(transducer);
		}

		public IList<CalibrationInfo> GetCalibrationInfo(TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			// Always the same shared list object, whatever the arguments, so a caller that changes
			// it affects every instance.
			return CalibrationList;
		}

		public CalibrationInfo GetAudiometerStandardValue(SignalType signalType, TransducerType transducerType, int frequency, FilterType filterType,
			FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			// Same values as the list entries: HL-to-SPL 0, and a minimum of -130 and maximum of 0
			// for both HL and SPL.
			return new CalibrationInfo(signalType, frequency, filterType, 0, -130, 0, -130, 0);
		}

		public double GetMinMaxCalibrationValue(CalibrationInfo calibrationInfo, TransducerType transducerType, LevelMode levelMode, bool returnMaxLevel)
		{
			// 0 for the maximum and -35 for the minimum.
			return returnMaxLevel ? 0 : -35;
		}

		public IEnumerable<LevelInfo> GetMaxLevels(SignalType signalType, TransducerType transducerType, IEnumerable<int> frequencies,
			FilterType standardFilter, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			// Lazy projection that gives each frequency a maximum of 0.
			return System.Linq.Enumerable.Select(frequencies, freq => new LevelInfo(signalType, freq, 0));
		}

		public int GetSpeechReservedRange(TransducerType transducerType)
		{
			return 9;
		}

		public double GetDefaultCalibrationLevel(SignalType signalType, TransducerType transducerType, int frequency, FilterType standardFilter,
			double hlToSpl)
		{
			// -20 for every signal and transducer.
			return -20;
		}
		#endregion

		private static void AddCalibrationItem(SignalType signal, int freq, FilterType filter)
		{
			// HL/SPL conversion 0 and a range of -130 to 0; the SPL maximum of 0 makes
			// CustomFreeFieldStandard.CorrectCalibrationInfo pass these entries through unchanged.
			CalibrationList.Add(new CalibrationInfo(signal, freq, filter, 0, -130, 0, -130, 0));
		}
	}
}
