/*
 * Maps between the fixed frequencies of the standards file and their array positions, which index
 * the per-frequency arrays of ToneData.
 */
using System;
using System.Linq;
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
	internal static class FrequenciesHelper
	{
		/// <summary> All frequencies that are stored in standards file. </summary>
		internal static readonly int[] Frequencies = new[]
		{
			125, 160, 200, 250, 315, 400, 500, 630, 750,
			800,
			1000, 1250, 1500, 1600, 2000, 2500, 3000,
			3150,
			4000, 5000, 6000, 6300, 8000, 9000, 10000,
			11200, 12000, 12500, 14000, 16000, 18000, 20000
		};

		internal static readonly int[] Indexes = Enumerable.Range(0, Frequencies.Length).ToArray();

		internal static int IndexToFrequency(int index)
		{
			// Negative indexes, as used for broadband entries, map to 0.
			return index < 0 ? 0 : Frequencies[index];
		}

		internal static int FrequencyToIndex(int frequency)
		{
			// Depends on Frequencies staying in ascending order; an unlisted frequency returns a
			// negative value.
			return Array.BinarySearch(Frequencies, frequency);
		}

		internal static int ReadIndex(XmlElement calibrationElement)
		{
			// A missing Frequency attribute reads as 0, which the binary search reports as -1.
			return FrequencyToIndex(XmlHelper.ReadAttribute(calibrationElement, "Frequency", 0));
		}
	}
}
