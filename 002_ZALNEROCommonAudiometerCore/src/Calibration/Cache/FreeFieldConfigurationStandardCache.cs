/*
 * Serves calibration values for free-field transducers from corrected copies of the base
 * standard's data. For each free-field transducer and speaker angle it keeps copies of the base
 * tone and speech data, adjusted by the angle-specific corrections in the FreeFieldCorrection XML
 * section. It also keeps one further offset for each free-field mode. CreateCache fills both
 * stores once the base cache is built. The queries then take the angle's data, apply the mode
 * offset and pass the result through the base class's correction helpers. Non-free-field
 * transducers go straight to the base class, and for maximum levels so does every level mode other
 * than HL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.CeTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.XmlTools;
using ZALNERO.Common.XmlTools.Extentions;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
	public sealed class FreeFieldConfigurationStandardCache : AudiometerStandardCache
	{
		#region fields -----------------------------------------------------------------------------

		/// <summary>
		/// Key value = angle, and related TransducerValues.
		/// </summary>
		private readonly ConditionalStandardData conditionals = new ConditionalStandardData();

		/// <summary>
		/// One offset per FreeFieldMode, taken from TypeCorrection elements; every mode passed to
		/// the queries needs an entry here, because they use the dictionary indexer, which throws
		/// KeyNotFoundException for a missing key.
		/// </summary>
		private readonly Dictionary<FreeFieldMode, double> freeFieldModeCorrections = new Dictionary<FreeFieldMode, double>();

		/// All free field transducers.
		private readonly TransducerType[] allFreeFieldTransducers =
			EnumImplementation.GetValues<TransducerType>().Where(type => type.IsFreeField()).ToArray();

		/// Signals served from the per-filter SpeechData.
		private static readonly SignalType[] speechSignals =
			{
				SignalType.PbClosedSet, SignalType.PbOpenSet, SignalType.QuickSinPb, SignalType.QuickSinDigit,
				SignalType.QuickSinSpondee, SignalType.QuickSinTest, SignalType.RevWtWnPb, SignalType.SpindryTest,
				SignalType.FireAlarm, SignalType.FireAlarmILTASS, SignalType.WhiteNoiseSpeech
			};

		#endregion

		#region constructors -----------------------------------------------------------------------

		public FreeFieldConfigurationStandardCache(XmlDocument standardsDoc, CalibrationConditions calibrationConditions,
		                                           AudiometerStandard masterStandard)
			: base(standardsDoc, calibrationConditions, masterStandard)
		{}

		#endregion

		#region static methods ---------------------------------------------------------------------

		/// <summary> Null safe correction of the given calibration element. </summary>
		private static ToneData GetCorrectedToneData(ToneData toneData, XmlElement placementElement)
		{
			// Corrections go into a new ToneData built by the copy constructor, not into the
			// master passed in, which CreateCache reuses for every angle.
			var correctedToneData = new ToneData(toneData);
			foreach (XmlElement child in placementElement.ChildElements())
			{
				// Each child of the placement element carries one correction, negated before use:
				// a value of 3 is passed as -3, and a child with no readable value gives NaN.
				correctedToneData.SafeCorrectDataInPlace(child, -child.ReadValue("", Double.NaN));
			}
			return correctedToneData;
		}

		#endregion

		#region overrides --------------------------------------------------------------------------

		protected override void CreateCache(XmlDocument standardsDoc)
		{
			// Runs first, because the ToneStandard and SpeechStandard branches below derive their
			// per-angle data from master values reached through standards.
			base.CreateCache(standardsDoc);
			// Mode offsets are rebuilt on every call; Add below throws ArgumentException if two
			// TypeCorrection elements name the same mode, and a missing Type attribute counts as
			// FreeFieldMode.InDirect.
			freeFieldModeCorrections.Clear();
			if (standardsDoc.DocumentElement == null)
				return;
			//
			foreach (XmlElement parameterElement in standardsDoc.DocumentElement["FreeFieldCorrection"].ChildElements())
			{
				switch (parameterElement.Name)
				{
				case "TypeCorrection":
					freeFieldModeCorrections.Add(parameterElement.ReadAttribute("Type", FreeFieldMode.InDirect),
					                             parameterElement.ReadValue("", Double.NaN));
					break;
				case "ToneStandard":
					foreach (XmlElement conditionalPlacementElement in parameterElement.ChildElements())
					{
						// An element without an Angle attribute is stored under angle -1.
						int id = conditionalPlacementElement.ReadAttribute("Angle", -1);
						foreach (TransducerType freeFieldTransducer in allFreeFieldTransducers)
						{
							conditionals.SetToneData(freeFieldTransducer, id,
							                         GetCorrectedToneData(standards.GetToneData(freeFieldTransducer), conditionalPlacementElement));
						}
					}
					break;
				case "SpeechStandard":
					foreach (XmlElement speechElement in parameterElement.ChildElements())
					{
						var id = speechElement.ReadAttribute("Angle", -1);
						// Speech takes one correction per angle from the Correction value, negated
						// like the tone corrections; the SpeechData constructor then applies it to
						// all four speech arrays.
						var correction = -speechElement.ReadValue("Correction", Double.NaN);
						foreach (TransducerType freeFieldTransducer in allFreeFieldTransducers)
						{
							conditionals.SetSpeechData(freeFieldTransducer, id,
							                           new SpeechData(standards.GetSpeechData(freeFieldTransducer), correction));
						}
					}
					break;
				default:
					// Any child of FreeFieldCorrection other than the three known names stops
					// cache creation with this exception.
					throw new ArgumentException("Invalid XML entry: " + parameterElement.Name);
				}
			}
		}

		/// <summary>
		/// Picks the angle's calibration entry for one signal, frequency and filter before any mode
		/// offset is applied, or returns null when nothing matches.
		/// </summary>
		private CalibrationData GetCalibrationData(SignalType signalType,
		                                           TransducerType transducerType,
		                                           Int32 frequency,
		                                           FilterType filterType, int freeFieldAngle)
		{
			var frequencyIndex = -1;
			var transducer = conditionals.GetToneData(transducerType, freeFieldAngle);
			var speechTransducer = conditionals.GetSpeechData(transducerType, freeFieldAngle);

			// Only filter A is served for free-field tone and noise signals; any other filter for
			// them yields null, which GetAudiometerStandardValue turns into an all-zero
			// CalibrationInfo. Speech signals are served for every filter.
			if (filterType != FilterType.A && !speechSignals.Contains(signalType)) return null;
			var filterIndex = AudiometerStandardCache.FilterTypeToFilterIndex(filterType);
			// Tone signals need master tone data and a listed frequency: FrequencyToIndex is a
			// binary search, so 1000 gives index 10, while 1100 gives a negative value and the
			// switch returns null. Other signals keep index -1 and ignore frequency.
			if (AudiometerStandard.IsToneSignal(signalType))
			{
				if (standards.GetToneData(transducerType) == null)
					return null;
				frequencyIndex = FrequenciesHelper.FrequencyToIndex(frequency);
			}
			switch (signalType)
			{
			case SignalType.PulsedTone:
			case SignalType.ToneContinuous:
			case SignalType.NarrowBand:
				return frequencyIndex >= 0 ? transducer.Tone[frequencyIndex] : null;
			case SignalType.IntermittentTone:
				return frequencyIndex >= 0 ? transducer.NarrowBand[frequencyIndex] : null;
			case SignalType.WhiteNoise:
				return transducer.WhiteNoise;
			case SignalType.Tone10Hz:
				return transducer.TenNoise;
			case SignalType.PbClosedSet:
			case SignalType.PbOpenSet:
			case SignalType.QuickSinPb:
			case SignalType.QuickSinDigit:
			case SignalType.QuickSinSpondee:
			case SignalType.QuickSinTest:
			case SignalType.RevWtWnPb:
			case SignalType.SpindryTest:
				// Speech signals ignore frequency and are looked up by filter index in the angle's
				// SpeechData.
				return speechTransducer.Speech[filterIndex];
			case SignalType.FireAlarm:
				return speechTransducer.SpeechNoise[filterIndex];
			case SignalType.FireAlarmILTASS:
				return speechTransducer.SpeechNoiseIltass[filterIndex];
			case SignalType.WhiteNoiseSpeech:
				return speechTransducer.WhiteNoiseSpeech[filterIndex];
			}
			// Signal types not listed above have no free-field value.
			return null;
		}

		public override CalibrationInfo GetAudiometerStandardValue(SignalType signalType,
		                                                           TransducerType transducerType,
		                                                           Int32 frequency,
		                                                           FilterType filterType,
		                                                           FreeFieldMode freeFieldMode,
		                                                           int freeFieldAngle)
		{
			if (!transducerType.IsFreeField())
			{
				return base.GetAudiometerStandardValue(signalType, transducerType, frequency, filterType, freeFieldMode,
				                                       freeFieldAngle);
			}
			// Looked up before the data, so a mode without a TypeCorrection entry throws even when
			// the signal has no data.
			var freeFieldModeCorrection = freeFieldModeCorrections[freeFieldMode];
			var calibrationData = GetCalibrationData(signalType, transducerType, frequency, filterType, freeFieldAngle);
			// The mode offset is applied before the null check; a null result gives an all-zero
			// CalibrationInfo instead of one passed through CorrectCalibrationInfo.
			calibrationData = calibrationData.SafeCorrectData(freeFieldModeCorrection);
			return calibrationData != null
			       	? CorrectCalibrationInfo(
			       		new CalibrationInfo(signalType, frequency, filterType, calibrationData.HLtoSPL, calibrationData.MinHL,
			       		                    calibrationData.MaxHL, calibrationData.MinSPL, calibrationData.MaxSPL),
			       		transducerType, freeFieldMode, freeFieldAngle)
			       	: new CalibrationInfo(signalType, frequency, filterType, 0, 0, 0, 0, 0);
		}

		public override IEnumerable<LevelInfo> GetMaxLevels(SignalType signalType, TransducerType transducerType,
		                                                    IEnumerable<Int32> frequencies, FilterType filterType,
		                                                    LevelMode levelMode, FreeFieldMode freeFieldMode,
		                                                    int freeFieldAngle)
		{
			// As an iterator, this body runs only when the result is enumerated, so lookup
			// failures surface then rather than at the call.
			if (!transducerType.IsFreeField() || levelMode != LevelMode.HL)
			{
				foreach (LevelInfo levelInfo in base.GetMaxLevels(signalType, transducerType, frequencies, filterType, levelMode,
				                                                  freeFieldMode, freeFieldAngle))
				{
					yield return levelInfo;
				}
				yield break;
			}
			// Data is looked up under the mapped calibration signal, while the returned LevelInfo
			// keeps the caller's signal type.
			var freeFieldSignalType = FreeFieldConfigurationStandard.GetCalibrationSignal(signalType);
			foreach (int frequency in FilterFrequencies(frequencies, signalType))
			{
				var calibrationData = GetCalibrationData(freeFieldSignalType, transducerType, frequency, filterType, freeFieldAngle);
				calibrationData = calibrationData.SafeCorrectData(freeFieldModeCorrections[freeFieldMode]);
				if (calibrationData != null)
				{
					var maxLevel = CorrectLevelInfo(new LevelInfo(signalType, frequency,
					                                              levelMode == LevelMode.HL
					                                              	? calibrationData.MaxHL
					                                              	: calibrationData.MaxSPL), transducerType, calibrationData.HLtoSPL,
					                                filterType, levelMode, freeFieldMode, freeFieldAngle);
					// Levels that come out as NaN are left out instead of being returned.
					if (!double.IsNaN(maxLevel.Level))
						yield return maxLevel;
				}
			}
		}

		/// <summary>
		/// Enumerates every free-field entry for one angle with the mode offset applied. It yields
		/// tone and intermittent values for all 32 frequency indexes, then white noise and 10 Hz
		/// noise with index -1, then four speech kinds for each entry in FilterIndexes.
		/// </summary>
		internal override IEnumerable<CalibrationInfo?> GetCalibrationInfos(TransducerType transducerType,
		                                                                    FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			if (!transducerType.IsFreeField())
			{
				foreach (CalibrationInfo? result in base.GetCalibrationInfos(transducerType, freeFieldMode, freeFieldAngle))
				{
					yield return result;
				}
				yield break;
			}
			var correction = freeFieldModeCorrections[freeFieldMode];
			var toneData = conditionals.GetToneData(transducerType, freeFieldAngle);
			var speechData = conditionals.GetSpeechData(transducerType, freeFieldAngle);
			// The tone and noise entries all report the filter recorded in the angle's ToneData.
			var filterType = Filters[toneData.FilterIndex];
			foreach (int i in FrequenciesHelper.Indexes)
			{
				yield return GetCalibrationInfo(SignalType.ToneContinuous, i, filterType, toneData.Tone[i].SafeCorrectData(correction));
			}
			foreach (int i in FrequenciesHelper.Indexes)
			{
				yield return GetCalibrationInfo(SignalType.IntermittentTone, i, filterType,
				                                toneData.NarrowBand[i].SafeCorrectData(correction));
			}
			yield return GetCalibrationInfo(SignalType.WhiteNoise, -1, filterType, toneData.WhiteNoise.SafeCorrectData(correction));
			yield return GetCalibrationInfo(SignalType.Tone10Hz, -1, filterType, toneData.TenNoise.SafeCorrectData(correction));
			foreach (var filterData in FilterIndexes)
			{
				var filter = filterData.Item1;
				var index = filterData.Item2;
				// The Speech array entry is reported under SignalType.QuickSinPb only.
				yield return GetCalibrationInfo(SignalType.QuickSinPb, -1, filter, speechData.Speech[index].SafeCorrectData(correction));
				yield return GetCalibrationInfo(SignalType.FireAlarm, -1, filter,
				                                speechData.SpeechNoise[index].SafeCorrectData(correction));
				yield return GetCalibrationInfo(SignalType.FireAlarmILTASS, -1, filter,
				                                speechData.SpeechNoiseIltass[index].SafeCorrectData(correction));
				yield return GetCalibrationInfo(SignalType.WhiteNoiseSpeech, -1, filter,
				                                speechData.WhiteNoiseSpeech[index].SafeCorrectData(correction));
			}
		}

		#endregion
	}
}
