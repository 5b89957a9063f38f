/*
 * Holds the current test-signal settings and places the chosen frequency within a fixed table of
 * standard frequencies. Setting Frequency stores the insertion index used by MultiFrequencyLow and
 * MultiFrequencyHigh as the bracketing pair. Changing SignalType raises SignalTypeChanged. For
 * signal types that do not depend on frequency, Frequency reads 0 and IsStandardFrequency is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
	internal class SignalState
	{
		public event Action SignalTypeChanged = () => { };

		/// <summary>
		/// Must stay in ascending order, because BinarySearch and First/Last depend on it.
		/// </summary>
		private static readonly int[] standardFrequencies = new[]
		{
			125, 160, 200, 250, 315, 400, 500, 630, 750, 800,
			1000, 1250, 1500, 1600, 2000, 2500, 3000, 3150, 4000, 5000,
			6000, 6300, 8000, 9000,
			10000, 11200, 12500, 14000, 16000, 18000, 20000
		};

		private FilterTypes filterPriority;
		private int frequency;
		private int closestIndex;
		private SignalType signalType;

		public SignalState()
		{
			SignalType = SignalType.None;
			Frequency = 0;
			FilterPriority = new[] {FilterType.LpFilter, FilterType.HpFilter};
			LevelMode = LevelMode.HL;
			FreeFieldMode = FreeFieldMode.SingleSpeaker;
		}

		public SignalType SignalType
		{
			get { return signalType; }
			set
			{
				signalType = value;
				SignalTypeChanged();
			}
		}

		public int Frequency
		{
			get { return SignalType.IsFrequencyDependent() ? frequency : 0; }
			set
			{
				frequency = value;
				// For a value not in the table, BinarySearch returns the complement of its
				// insertion point, and ~ restores it. For example, 1100 gives index 11 (1250), so
				// Low is 1000 and High is 1250.
				closestIndex = ~Array.BinarySearch(standardFrequencies, frequency);
			}
		}

		public IEnumerable<FilterType> FilterPriority
		{
			get { return filterPriority; }
			set { filterPriority = new FilterTypes(value); }
		}

		public LevelMode LevelMode { get; set; }

		public FreeFieldMode FreeFieldMode { get; set; }

		public bool IsStandardFrequency
		{
			get { return !SignalType.IsFrequencyDependent() || Array.BinarySearch(standardFrequencies, frequency) >= 0; }
		}

		public int MultiFrequencyLow { get { return standardFrequencies[closestIndex - 1]; }}

		public int MultiFrequencyHigh { get { return standardFrequencies[closestIndex]; } }

		public bool WithinValidRange
		{
			// Checks the stored frequency against the table's ends, 125 to 20000 inclusive,
			// whatever the signal type.
			get { return frequency >= standardFrequencies.First() && frequency <= standardFrequencies.Last(); }
		}
	}
}
