/*
 * Keeps user-entered maximum output levels for free-field loudspeakers in an XML subtree and
 * applies them on top of the standard levels. Load binds the document root and imports from it,
 * while Import, Save and Export move the Active flag, the reserved speech range and the Transducer
 * element between that root and other elements. SetMaximumLevels writes MaxLevel entries for each
 * signal under Transducer/Tone and Transducer/Speech, and GetMaxLevels reads them back. The
 * correction methods replace a standard's maximum with the stored one only when the standard is
 * active, a root is loaded and the transducer is free-field.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;

	using ZALNERO.Common.AudiometerCore.Calibration.StandardCorrection;
	using ZALNERO.Common.GeneralHardware;
	using ZALNERO.Common.GeneralHardware.Audiometer;
	using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
	using ZALNERO.Common.XmlTools;
	#endregion

	public class CustomFreeFieldStandard : ICalibrationNode, ICustomStandard, IStandardCorrection
	{
		#region Fields
		/// <summary>
		/// Told after every import so that dependents re-read the maximums.
		/// </summary>
		private readonly MaxLevelsChangeObserver maxLevelsChangeObserver;
		/// <summary>
		/// Element handed to Load; while it is null, HasCustomStandard is false.
		/// </summary>
		private XmlElement documentRoot;
		/// <summary>
		/// Transducer element under documentRoot that holds the maximums; it is bound only when
		/// Import runs on documentRoot itself.
		/// </summary>
		private XmlElement transducerRoot;
		private XmlElement tone;
		private XmlElement speech;
		/// <summary>
		/// Transducer type that the stored Transducer element describes; a different type passed to
		/// SetMaximumLevels wipes the element.
		/// </summary>
		private TransducerType currentTransducerType;
		/// <summary>
		/// Reserved speech range in dB; it defaults to 9 and Load resets it to 9.
		/// </summary>
		private int speechReservedRange = 9;
		#endregion

		/// <summary>
		/// Raised by SetMaximumLevels after it writes levels for a defined transducer; the empty
		/// default handler lets it be invoked without a null check.
		/// </summary>
		public event Action<TransducerType> ValuesChanged = i => { };

		#region Construction
		public CustomFreeFieldStandard(MaxLevelsChangeObserver maxLevelsChangeObserver)
		{
			this.maxLevelsChangeObserver = maxLevelsChangeObserver;
			XPath = "Audiometer/CustomFreeField";
		}
		#endregion

		#region ICalibrationNode Members
		public string XPath { get; set; }

		public ImportExportOption Options => ImportExportOption.Calibration;

		/// <summary>
		/// Importing from a foreign root needs Load to have run first, because that root's
		/// Transducer content is copied into documentRoot.
		/// </summary>
		public void Import(XmlElement root, ImportExportOption values)
		{
			if ((values & ImportExportOption.Calibration) == 0)
			{
				return;
			}

			Active = root.ReadValue("@Active", false);
			// The stored value is read as a double and truncated, so 9.7 becomes 9.
			speechReservedRange = (int)root.ReadValue("ReservedVUdB", 9.0);

			// Importing from another element copies its Transducer child over the loaded one
			// instead of rebinding; importing the loaded root itself binds transducerRoot.
			if (root != documentRoot)
			{
				var transducer = XmlHelper.SelectSingleNode(root, "Transducer");

				if (transducer != null)
				{
					var transducerNode = documentRoot.AutoGetElement("Transducer");
					transducer.Copy(transducerNode);
				}
			}
			else
			{
				transducerRoot = root.AutoGetElement("Transducer");
			}

			// Tone and Speech are created if absent, so SetMaximumLevels always has parents to
			// write into.
			tone = documentRoot.AutoGetElement("Transducer/Tone");
			speech = documentRoot.AutoGetElement("Transducer/Speech");
			currentTransducerType = transducerRoot.ReadValue("@OutputType", TransducerType.Undefined);
			maxLevelsChangeObserver.NotifyChange();
		}

		public void Load(XmlElement root)
		{
			// The state is reset before the null check, so Load(null) leaves an inactive, unbound
			// standard.
			documentRoot = root;
			Active = false;
			speechReservedRange = 9;
			currentTransducerType = TransducerType.Undefined;

			if (root == null)
			{
				return;
			}

			Import(root, ImportExportOption.All);
		}

		public void Save(XmlElement root)
		{
			root.SetAttribute("Active", XmlConvert.ToString(Active));
			root.WriteValue("ReservedVUdB", speechReservedRange);

			// An active standard copies its maximums into a foreign root; saving into documentRoot
			// needs no copy, only re-attaching the Transducer element if an inactive save removed
			// it. An inactive standard removes any Transducer child, so no old maximums stay in
			// the output.
			if (Active)
			{
				if (root != documentRoot && transducerRoot != null)
				{
					var transducerNode = root.AutoGetElement("Transducer");
					transducerRoot.Copy(transducerNode);
				}
				else if (root == documentRoot && transducerRoot != null && transducerRoot.ParentNode == null)
				{
					root.AppendChild(transducerRoot);
				}
			}
			else
			{
				var transducerNode = XmlHelper.SelectSingleNode(root, "Transducer");

				if (transducerNode?.ParentNode != null)
				{
					transducerNode.ParentNode.RemoveChild(transducerNode);
				}
			}
		}

		/// <summary>
		/// Export ignores the option flags and always writes the full state.
		/// </summary>
		public void Export(XmlElement root, ImportExportOption values)
		{
			Save(root);
		}
		#endregion

		#region ICustomStandard Members
		public bool Active { get; set; }

		public void SetMaximumLevels(TransducerType transducerType, IEnumerable<LevelInfo> maximumLevels)
		{
			// Switching the transducer type discards all existing maximums and rebuilds empty Tone
			// (filter A) and Speech groups for the new type.
			if (currentTransducerType != transducerType)
			{
				transducerRoot.RemoveAll();
				tone = transducerRoot.AutoGetElement("Tone");
				tone.SetAttribute("Filter", FilterType.A.ToString());
				speech = transducerRoot.AutoGetElement("Speech");
				transducerRoot.SetAttribute("OutputType", transducerType.ToString());
				currentTransducerType = transducerType;
			}

			// Undefined only clears the data; no levels are written and ValuesChanged is not
			// raised.
			if (transducerType == TransducerType.Undefined)
			{
				return;
			}

			transducerRoot.SetAttribute("OutputType", transducerType.ToString());

			foreach (var levelInfo in maximumLevels)
			{
				var signalType = levelInfo.SignalType;
				var signalFrequency = levelInfo.Frequency;
				var signalAttribute = CalibrationValues.ConvertToString(signalType);
				// Example: a Pb entry at 1000 Hz gives
				// CalibrationData[@SignalType='…'][@Frequency='1000'], so each tone frequency gets
				// its own element.
				var calibrationDataXpath = $"CalibrationData[@SignalType='{signalAttribute}']";
				XmlElement parentXmlElement;

				switch (signalType)
				{
					case SignalType.Pb:
					case SignalType.Warble:
					case SignalType.Hwn:
					case SignalType.PulsedWarble:
						if (signalFrequency != 0)
						{
							calibrationDataXpath += $"[@Frequency='{signalFrequency}']";
						}
						parentXmlElement = tone;
						break;
					// SinCap goes under Tone without a frequency filter; any signal not listed
					// goes under Speech.
					case SignalType.SinCap:
						parentXmlElement = tone;
						break;
					default:
						parentXmlElement = speech;
						break;
				}

				var calibrationDataElement = XmlHelper.SelectSingleNode(parentXmlElement, calibrationDataXpath);

				// A missing entry is created with the same attributes the XPath matched on, so a
				// later call for the same signal and frequency finds it and overwrites it.
				if (calibrationDataElement == null)
				{
					calibrationDataElement = parentXmlElement.AddElement("CalibrationData");
					calibrationDataElement.SetAttribute("SignalType", signalAttribute);

					if (signalFrequency != 0)
					{
						calibrationDataElement.SetAttribute("Frequency", XmlConvert.ToString(signalFrequency));
					}

					if (parentXmlElement == speech)
					{
						calibrationDataElement.SetAttribute("Filter", FilterType.A.ToString());
					}
				}

				var maxLevelElement = calibrationDataElement.AutoGetElement("MaxLevel");
				// Convert.ToInt32 rounds halves to even, so 100.5 is stored as 100 and 101.5 as
				// 102.
				maxLevelElement.InnerText = XmlConvert.ToString(Convert.ToInt32(levelInfo.Level));
			}

			ValuesChanged(transducerType);
		}

		/// <summary>
		/// Lazily yields nothing when the standard does not apply. Tone entries carry their
		/// Frequency attribute or 0; speech entries always have frequency 0.
		/// </summary>
		public IEnumerable<LevelInfo> GetMaxLevels(TransducerType transducerType)
		{
			if (!HasCustomStandard(transducerType))
			{
				yield break;
			}

			if (transducerRoot == null)
			{
				yield break;
			}

			var tones = XmlHelper.SelectNodes(transducerRoot, "Tone/CalibrationData");

			foreach (XmlElement element in tones)
			{
				var signalType = AudiometerStandard.ConvertSignalType(element.GetAttribute("SignalType"), true);
				var frequency = XmlConvert.ToInt32(element.ReadValue("@Frequency", "0"));
				var level = XmlConvert.ToDouble(element.ReadValue("MaxLevel", "0"));
				yield return new LevelInfo(signalType, frequency, level);
			}

			var speeches = XmlHelper.SelectNodes(transducerRoot, "Speech/CalibrationData");

			foreach (XmlElement element in speeches)
			{
				var signalType = AudiometerStandard.ConvertSignalType(element.GetAttribute("SignalType"), true);
				var level = XmlConvert.ToDouble(element.ReadValue("MaxLevel", "0"));
				yield return new LevelInfo(signalType, 0, level);
			}
		}

		/// <summary>
		/// Falls back to 9 dB when the custom standard does not apply.
		/// </summary>
		public int GetSpeechReservedRange(TransducerType transducerType)
		{
			if (!HasCustomStandard(transducerType))
			{
				return 9;
			}

			return speechReservedRange;
		}

		public bool UseExactHlLevel { get; set; }
		#endregion

		/// <summary>
		/// True only when Active is set, Load received a root and the transducer is free-field.
		/// </summary>
		private bool HasCustomStandard(TransducerType transducerType)
		{
			if (!Active)
			{
				return false;
			}

			if (documentRoot == null)
			{
				return false;
			}

			return AudiometerStandard.IsFreeField(transducerType);
		}

		/// <summary>
		/// Leaves calibrationInfo untouched for an undefined signal, for ENG or unfiltered entries
		/// and for signals without a stored maximum. Otherwise it rebuilds the info and replaces
		/// only the HL and SPL maximums.
		/// </summary>
		private void GetCalibrationInfo(ref CalibrationInfo calibrationInfo)
		{
			var signal = calibrationInfo.Signal;

			if (signal == SignalType.Undefined)
			{
				return;
			}

			var frequency = calibrationInfo.Frequency;
			var filter = calibrationInfo.Filter;
			var hlToSpl = calibrationInfo.HlSplConversion;
			var minLevelHl = calibrationInfo.MinLevelHL;
			var minLevelSpl = calibrationInfo.MinLevelSPL;

			if (filter == FilterType.ENG || filter == FilterType.None)
			{
				return;
			}

			var maxLevelSpl = ReadMaxLevel(signal, frequency);

			if (maxLevelSpl == double.MinValue)
			{
				return;
			}

			var maxLevelHl = GetMaxHl(hlToSpl, maxLevelSpl);
			calibrationInfo = new CalibrationInfo(signal, frequency, filter, hlToSpl, minLevelHl, maxLevelHl, minLevelSpl, maxLevelSpl);
		}

		/// <summary>
		/// Looks up the filter-A entry; double.MinValue tells callers the entry is missing.
		/// </summary>
		private double ReadMaxLevel(SignalType signal, int frequency)
		{
			var xpath = CalibrationValues.GetCalibrationDataXpath(signal, frequency, FilterType.A, false);
			var maxLevelNode = XmlHelper.SelectSingleNode(transducerRoot, xpath);

			if (maxLevelNode != null)
			{
				return XmlConvert.ToDouble(maxLevelNode.InnerText);
			}

			return double.MinValue;
		}

		/// <summary>
		/// Example: maxSpl 100.6 and hlToSpl 7.5 give 93.1 with UseExactHlLevel, and 93 after
		/// flooring otherwise.
		/// </summary>
		private double GetMaxHl(double hlToSpl, double maxSpl)
		{
			if (UseExactHlLevel)
			{
				return maxSpl - hlToSpl;
			}

			return Math.Floor(maxSpl - hlToSpl);
		}

		public CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType,
			FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			// Entries whose SPL maximum is 0 or NaN pass through unchanged; this includes every
			// entry built by DummyStandard.
			if (calibrationInfo.MaxLevelSPL == 0 || double.IsNaN(calibrationInfo.MaxLevelSPL))
			{
				return calibrationInfo;
			}

			if (HasCustomStandard(transducerType))
			{
				GetCalibrationInfo(ref calibrationInfo);
			}

			return calibrationInfo;
		}

		/// <summary>
		/// Maps the signal to its calibration signal before the lookup. Returns the stored maximum
		/// in HL, or in SPL when levelMode is CalibrateSpl; hlToSpl is only read here.
		/// </summary>
		public LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, ref double hlToSpl,
			FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
		{
			if (!HasCustomStandard(transducerType))
			{
				return levelInfo;
			}

			var signal = CalibrationValues.GetCalibrationSignal(levelInfo.SignalType);
			var frequency = levelInfo.Frequency;
			var maxSpl = ReadMaxLevel(signal, frequency);

			if (maxSpl == double.MinValue)
			{
				return levelInfo;
			}

			if (levelMode != LevelMode.CalibrateSpl)
			{
				return new LevelInfo(levelInfo.SignalType, frequency, GetMaxHl(hlToSpl, maxSpl));
			}

			return new LevelInfo(levelInfo.SignalType, frequency, maxSpl);
		}
	}
}
