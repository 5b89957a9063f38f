/*
 * Holds one transducer's tone calibration entries: Tone and NarrowBand arrays indexed like
 * FrequenciesHelper.Frequencies, single white noise and TenNoise entries, a filter index and a
 * default level. StandardData fills instances through SetToneData, and the free-field cache copies
 * them with the copy constructor before applying angle corrections.
 */
using System;
using System.Linq;
using System.Xml;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
	internal class ToneData
	{
		/// <summary>
		/// Must equal the length of FrequenciesHelper.Frequencies, since indexes from that table
		/// address these arrays.
		/// </summary>
		internal const Int32 FrequencyCount = 32;

		#region properties -------------------------------------------------------------------------

		public Int32 FilterIndex { get; set; }

		public Double DefaultCalibrationLevelSpl { get; set; }

		public CalibrationData[] Tone { get; private set; }

		public CalibrationData[] NarrowBand { get; private set; }

		public CalibrationData WhiteNoise { get; private set; }

		public CalibrationData TenNoise { get; private set; }

		#endregion

		#region constructors -----------------------------------------------------------------------

		/// <summary> Creates empty ToneData. </summary>
		public ToneData()
		{
			Tone = new CalibrationData[FrequencyCount];
			NarrowBand = new CalibrationData[FrequencyCount];
			// Double.MaxValue stands for a level that no XML element has set.
			DefaultCalibrationLevelSpl = Double.MaxValue;
		}

		/// <summary>
		/// Calls the empty constructor first, then swaps in arrays built from the source entries
		/// through SafeClone, keeping the source's lengths.
		/// </summary>
		public ToneData(ToneData toneData) : this()
		{
			FilterIndex = toneData.FilterIndex;
			DefaultCalibrationLevelSpl = toneData.DefaultCalibrationLevelSpl;
			Tone = toneData.Tone.Select(data => data.SafeClone()).ToArray();
			NarrowBand = toneData.NarrowBand.Select(data => data.SafeClone()).ToArray();
			WhiteNoise = toneData.WhiteNoise.SafeClone();
			TenNoise = toneData.TenNoise.SafeClone();
		}

		#endregion

		#region public methods ---------------------------------------------------------------------

		public void SetToneData(XmlElement calibrationElement, CalibrationData value)
		{
			// Computed for every element but used only by Tone and NarrowBand, which need a listed
			// frequency; a negative index makes the array store throw IndexOutOfRangeException.
			Int32 frequencyIndex = FrequenciesHelper.ReadIndex(calibrationElement);
			String signalType = calibrationElement.GetAttribute("SignalType");
			// SignalType values other than these four are ignored without error.
			switch (signalType)
			{
			case "Tone":
				Tone[frequencyIndex] = value;
				break;
			case "NarrowBand":
				NarrowBand[frequencyIndex] = value;
				break;
			case "WhiteNoise":
				WhiteNoise = value;
				break;
			case "TenNoise":
				TenNoise = value;
				break;
			}
		}
		#endregion
	}
}
