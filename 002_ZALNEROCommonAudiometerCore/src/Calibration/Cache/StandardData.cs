/*
 * Builds tone and speech calibration data per transducer from XML elements registered beforehand.
 * Callers register regular tone, special tone, base speech and custom speech elements per
 * transducer. The two ValueCache instances are constructed with ReadToneData and ReadSpeechData,
 * which merge a transducer's elements into one ToneData or SpeechData. Clear empties both caches
 * and all four element maps together, so derived values and their source elements are reset at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.XmlTools;
using ZALNERO.Common.XmlTools.Extentions;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
	internal class StandardData
	{
		/// <summary>
		/// The order fixes the filter indexes: Flat is 0, B is 1 and A is 2, and these indexes
		/// address the four-slot SpeechData arrays.
		/// </summary>
		private static readonly FilterType[] Filters = new[] {FilterType.Flat, FilterType.B, FilterType.A};

		/// <summary>
		/// Must hold an entry for every transducer whose data is read, because both readers use the
		/// indexer.
		/// </summary>
		private readonly IDictionary<TransducerType, ExtendedRangeMode> extendedRangeModes;
		private readonly ValueCache<TransducerType, ToneData> toneValues;
		private readonly ValueCache<TransducerType, SpeechData> speechValues;

		private readonly SimpleDictionary<TransducerType, XmlElement> toneTransducerElements;
		private readonly SimpleDictionary<TransducerType, XmlElement> specialToneTransducerElements;
		private readonly SimpleDictionary<TransducerType, XmlElement> baseSpeechTransducerElements;
		private readonly SimpleDictionary<TransducerType, XmlElement> customSpeechTransducerElements;

		public StandardData(IDictionary<TransducerType, ExtendedRangeMode> extendedRangeModes)
		{
			this.extendedRangeModes = extendedRangeModes;
			toneValues = new ValueCache<TransducerType, ToneData>(ReadToneData);
			speechValues = new ValueCache<TransducerType, SpeechData>(ReadSpeechData);
			// Each map's default creator yields null, and the readers treat a null element as no
			// data.
			toneTransducerElements = new SimpleDictionary<TransducerType, XmlElement> {DefaultValueCreator = () => default(XmlElement)};
			specialToneTransducerElements = new SimpleDictionary<TransducerType, XmlElement> {DefaultValueCreator = () => default(XmlElement)};
			baseSpeechTransducerElements = new SimpleDictionary<TransducerType, XmlElement> {DefaultValueCreator = () => default(XmlElement)};
			customSpeechTransducerElements = new SimpleDictionary<TransducerType, XmlElement> {DefaultValueCreator = () => default(XmlElement)};
		}

		// Fail fast !!!
		// If GetToneDatas return null for a non free field transducer,
		// then there is a problem.

		internal ToneData GetToneData(TransducerType transducerType)
		{
			return toneValues[transducerType];
		}

		internal SpeechData GetSpeechData(TransducerType transducerType)
		{
			return speechValues[transducerType];
		}

		public void Clear()
		{
			toneValues.Clear();
			speechValues.Clear();
			toneTransducerElements.Clear();
			specialToneTransducerElements.Clear();
			baseSpeechTransducerElements.Clear();
			customSpeechTransducerElements.Clear();
		}

		public void SetToneTransducerElement(XmlElement transducerElement)
		{
			toneTransducerElements.Add(transducerElement.ReadAsTransducer(), transducerElement);
		}

		public void SetSpecialToneTransducerElement(XmlElement transducerElement)
		{
			// Special tone elements name their transducer in the Name attribute, falling back to
			// DirectAd when it is absent.
			specialToneTransducerElements.Add(transducerElement.ReadAttribute("Name", TransducerType.DirectAd), transducerElement);
		}

		public void SetBaseSpeechElement(XmlElement transducerElement)
		{
			baseSpeechTransducerElements.Add(transducerElement.ReadAsTransducer(), transducerElement);
		}

		public void SetCustomSpeechElement(XmlElement transducerGroupElement)
		{
			// Registers the same group element for every transducer listed under its Transducers
			// child.
			customSpeechTransducerElements
				.AddRange(GetTransducerTypes(XmlHelper.SelectSingleNode(transducerGroupElement, "Transducers"))
				          	.Select(type => Tuple.Create(type, transducerGroupElement)));
		}

		private ToneData ReadToneData(TransducerType transducerType)
		{
			var extendedRangeMode = extendedRangeModes[transducerType];
			var data = new ToneData();
			// Special elements are read second, so their entries overwrite regular ones for the
			// same signal and frequency, and their Filter and DefaultCalibrationLevelSPL replace
			// the regular values.
			ReadToneValues(data, toneTransducerElements[transducerType], extendedRangeMode);
			ReadToneValues(data, specialToneTransducerElements[transducerType], extendedRangeMode);
			return data;
		}

		private static void ReadToneValues(ToneData toneData, XmlElement transducerElement, ExtendedRangeMode extendedRangeMode)
		{
			if (transducerElement == null)
				return;
			toneData.FilterIndex = XmlFilterToFilterIndex(transducerElement);
			// The attribute must hold an integer: a missing attribute reads as an empty string,
			// which Convert.ToInt32 rejects with a FormatException.
			toneData.DefaultCalibrationLevelSpl =
				Convert.ToInt32(transducerElement.GetAttribute("DefaultCalibrationLevelSPL"));
			foreach (XmlElement calibrationElement in transducerElement.ChildElements())
			{
				toneData.SetToneData(calibrationElement, ReadCalibrationData(calibrationElement, extendedRangeMode));
			}
		}

		private SpeechData ReadSpeechData(TransducerType transducerType)
		{
			var data = new SpeechData();
			var extendedRangeMode = extendedRangeModes[transducerType];
			var baseSpeechTransducerElement = baseSpeechTransducerElements[transducerType];
			// Without a base speech element the transducer gets an empty SpeechData, and custom
			// values are never applied.
			if (baseSpeechTransducerElement == null)
				return data;
			// Read base speech calibrations
			foreach (XmlElement calibrationElement in baseSpeechTransducerElement.ChildElements())
			{
				var speechDataArray = GetSpeechDataArray(data, calibrationElement.GetAttribute("SignalType"));
				var filterIndex = XmlFilterToFilterIndex(calibrationElement);
				// Each element fills one slot chosen by its SignalType and Filter; a later element
				// for the same slot overwrites an earlier one.
				speechDataArray[filterIndex] = ReadCalibrationData(calibrationElement, extendedRangeMode);
			}
			// Apply custom speech values
			var customSpeechTransducerElement = customSpeechTransducerElements[transducerType];
			if (customSpeechTransducerElement == null)
				return data;
			// All custom items are read before any change is made; each is then passed to
			// CorrectCustomHlToSpl on the matching base slot, and a missing HLtoSPL reads as NaN.
			var customSpeechItems = XmlHelper.SelectSingleNode(customSpeechTransducerElement, "CalibrationDatas")
				.Cast<XmlElement>().Select(calbrationelement => new
				{
					SignalType = calbrationelement.GetAttribute("SignalType"),
					FilterIndex = XmlFilterToFilterIndex(calbrationelement),
					CorrectionValue = calbrationelement.ReadValue("HLtoSPL", Double.NaN)
				}).ToArray();
			foreach (var item in customSpeechItems)
			{
				var speechDataArray = GetSpeechDataArray(data, item.SignalType);
				var filterIndex = item.FilterIndex;
				var correctionValue = item.CorrectionValue;
				speechDataArray[filterIndex].CorrectCustomHlToSpl(correctionValue);
			}
			return data;
		}

		private static IEnumerable<TransducerType> GetTransducerTypes(XmlElement transducerGroupElement)
		{
			// A child without a readable value stands for DirectAd.
			return transducerGroupElement.ChildElements()
				.Select(transducerElement => transducerElement.ReadValue("", TransducerType.DirectAd));
		}

		private static CalibrationData[] GetSpeechDataArray(SpeechData speechData, String signalType)
		{
			switch (signalType)
			{
			case "Speech":
				return speechData.Speech;
			case "SpeechNoise":
				return speechData.SpeechNoise;
			case "SpeechNoiseILTASS":
				return speechData.SpeechNoiseIltass;
			case "WhiteNoiseSpeech":
				return speechData.WhiteNoiseSpeech;
			default:
				// Any other SignalType text stops reading with an ArgumentException.
				throw new ArgumentException();
			}
		}

		/// <summary> Maps XML filter type string values to filter indexes. </summary>
		internal static int XmlFilterToFilterIndex(XmlElement transducerElement)
		{
			// A missing Filter attribute means A, which gives index 2.
			return Filters.IndexOf(transducerElement.ReadAttribute("Filter", FilterType.A));
		}

		private static CalibrationData ReadCalibrationData(XmlElement element, ExtendedRangeMode extendedRangeMode)
		{
			var hlToSpl = element.ReadValue("HLtoSPL", Double.NaN);
			double maxHL = element.ReadValue("MaxHL", Double.NaN);
			double minHL = element.ReadValue("MinHL", Double.NaN);
			// MaxSPL is capped at 130 with extended range on and at 110 otherwise. For example,
			// MaxHL 120 with HLtoSPL 7.5 gives 127.5, which stays with extended range and becomes
			// 110 without it. A NaN in either input makes Math.Min return NaN, and MinSPL is
			// always 0.
			return new CalibrationData
			       	{
			       		HLtoSPL = hlToSpl,
			       		MaxHL = maxHL,
			       		MinHL = minHL,
			       		MaxSPL = (Math.Min(maxHL + hlToSpl, extendedRangeMode == ExtendedRangeMode.On ? 130 : 110)),
			       		MinSPL = 0
			       	};
		}
	}
}
