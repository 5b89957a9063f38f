/*
 * Answers an audiometer's calibration questions from one XML standards document. The selected tone
 * standard overrides the root tone standard entry by entry, and the selected speech standard,
 * which may be a custom standard over a base standard, supplies the non-tone signals. Each lookup
 * builds an XPath from transducer, signal, filter and frequency. It reads HLtoSPL, MaxHL and
 * MinHL, swaps in the custom standard's HLtoSPL where one matches, and then passes the result
 * through every standard correction in order. The tone and speech standard setters choose the
 * elements that lookups read. They run again whenever the calibration conditions report reloaded
 * settings. The SPL extremes of every standard are cached per key, and the cache is cleared on
 * reload, on a max-level change or for one transducer.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using CommonTools;
    using CommonTools.CeTools;
    using CommonTools.CollectionTools;
    using CommonTools.ConvertTools;
    using CommonTools.MathTools;
    using Extentions;
    using GeneralHardware;
    using GeneralHardware.Audiometer;
    using GeneralHardware.Audiometer.Calibration;
    using StandardCorrection;
    using XmlTools;

    /// <summary>
    /// Holds the currently selected XML elements and several lazily filled caches, so one instance
    /// serves one standards document and one set of calibration conditions.
    /// </summary>
    public class AudiometerStandard : IAudiometerStandard{
        /// <summary>
        /// Returned by GetSpeechReservedRange when no correction implements ICustomStandard.
        /// </summary>
        public const int StandardSpeechReservedRange = 9;
        private readonly XmlDocument standardsDoc;
        /// <summary>
        /// Fallback tone element: tone lookups try toneStandard first and this element second.
        /// </summary>
        private readonly XmlElement rootToneStandard;
        private XmlElement toneStandard;
        private XmlElement baseSpeechStandard;
        /// <summary>
        /// The custom speech standard chosen by name, or null when the speech standard name is not
        /// a custom one; its HLtoSPL values replace the standard's ones in lookups for every
        /// signal, tones included.
        /// </summary>
        private XmlElement customStandard;
        /// <summary>
        /// TransducerSetup element from which GetExtendedRangeMode reads each transducer's
        /// ExtRangeMode text.
        /// </summary>
        private readonly XmlElement extRangeMode;
        private string currentToneStandard;
        private string currentSpeechStandard;
        private readonly ICalibrationConditions calibrationConditions;
        /// <summary>
        /// Per-transducer modes: seeded from CustomExtRangeModes and filled on first XML read;
        /// nothing removes entries, so an entry stays fixed across settings reloads.
        /// </summary>
        private readonly Dictionary<TransducerType, ExtendedRangeMode> extRangeModes = new Dictionary<TransducerType, ExtendedRangeMode>();
        /// <summary>
        /// Index 0 holds the lowest and index 1 the highest SPL maximum found across all standards
        /// for a key; entries are computed on demand by GetLowHighSplValues.
        /// </summary>
        private readonly ValueCache<CalibrationKey, double[]> lowHighSplCache;   
        /// <summary>
        /// Extra dB added to the lower bound in GetMinMaxCalibrationValue; filled only through
        /// SetDampingLimits and not cleared by any cache reset.
        /// </summary>
        private readonly SimpleDictionary<CalibrationKey, double> dampingLimits = new SimpleDictionary<CalibrationKey, double>();
        private SimpleSortedList<SignalType> supportedSignals;
        /// <summary>
        /// Always ends with wrappedNoSpeechCorrection, so that correction runs after every
        /// caller-supplied one.
        /// </summary>
        private IStandardCorrection[] standardCorrections;
        private ICustomStandard customFreeFieldStandard;
        private readonly SingleConverter<string, ExtendedRangeMode> extendedRangeModeConverter;
        /// <summary>
        /// A single instance that stays in every corrections array; the speech standard setter
        /// swaps only its inner correction, so the array never has to be rebuilt when the speech
        /// standard changes.
        /// </summary>
        private readonly WrappedCorrection wrappedNoSpeechCorrection = new WrappedCorrection();

    


        /// <summary>
        /// Uses no custom extended-range modes and no max-level observer.
        /// </summary>
        public AudiometerStandard(XmlDocument standardsDoc, ICalibrationConditions calibrationConditions) : this(standardsDoc, calibrationConditions, null, null){}

        public AudiometerStandard(XmlDocument standardsDoc, ICalibrationConditions calibrationConditions, MaxLevelsChangeObserver maxLevelsChangeObserver) : this(standardsDoc, calibrationConditions, null, maxLevelsChangeObserver){}



        /// <summary>
        /// The cache is created before the subscriptions that clear it, and extRangeModes exists
        /// from its field initializer before CustomExtRangeModes fills it.
        /// </summary>
        public AudiometerStandard(XmlDocument standardsDoc, ICalibrationConditions calibrationConditions, IEnumerable<KeyValuePair<TransducerType, ExtendedRangeMode>> customExtRangeModes, MaxLevelsChangeObserver maxLevelsChangeObserver) {
            this.standardsDoc = standardsDoc;
            this.calibrationConditions = calibrationConditions;
            lowHighSplCache = new ValueCache<CalibrationKey, double[]>(GetLowHighSplValues);
            extRangeMode = XmlHelper.SelectSingleNode(standardsDoc.DocumentElement, "TransducerSetup");
            // On reload, LoadSettings clears the SPL cache and re-selects both standards from the
            // conditions.
            calibrationConditions.SettingsReloaded += LoadSettings;
            if(maxLevelsChangeObserver != null) {
                // The cached extremes are derived from maximum levels, so the whole cache is
                // dropped when those change.
                maxLevelsChangeObserver.Changed += () => lowHighSplCache.Clear();
            }
            rootToneStandard = XmlHelper.SelectSingleNode(standardsDoc.DocumentElement, "ToneStandards/RootToneStandard");
            // Even an empty set installs wrappedNoSpeechCorrection, so standardCorrections holds
            // at least one entry before any lookup.
            StandardCorrections = new IStandardCorrection[0];
            // Starts with every SignalType value; the ILTASS signal is removed only here, so a
            // later SupportedSignals assignment can bring it back.
            supportedSignals = new SimpleSortedList<SignalType>(EnumImplementation.GetValues<SignalType>());
            if(!IltassData.IsSupported) {
                supportedSignals.Remove(SignalType.SpeechNoiseILTASS);
            }
            // Maps the three ExtRangeMode texts of the XML to the enum, with Manual set as the
            // converter's DefaultT2.
            extendedRangeModeConverter = new SingleConverter<string, ExtendedRangeMode>(new[]{"Manual", "On", "Off"}, new[]{ExtendedRangeMode.Manual, ExtendedRangeMode.On, ExtendedRangeMode.Off}){
                DefaultT2 = ExtendedRangeMode.Manual
            };
            CustomExtRangeModes = customExtRangeModes;
        }

        public IEnumerable<SignalType> SupportedSignals {
            get { return supportedSignals; }
            // Replaces the whole list; GetCalibrationInfo then returns only entries whose signal
            // is in it.
            set { supportedSignals = new SimpleSortedList<SignalType>(value); }
        }

        public IEnumerable<KeyValuePair<TransducerType, ExtendedRangeMode>> CustomExtRangeModes{
            set {
                // Dictionary.Add throws ArgumentException for a transducer that already has a
                // mode, including one cached earlier by GetExtendedRangeMode.
                foreach (var customExtRangeMode in value.AsArray()) {
                    extRangeModes.Add(customExtRangeMode.Key, customExtRangeMode.Value);
                }
            }
        }

        /// <summary>
        /// Parses the standards XML embedded in the assembly resources; the result is meant to be
        /// passed to a constructor.
        /// </summary>
        public static XmlDocument LoadAudiometerStandard() {
            return XmlHelper.Load(Properties.Resources.AudiometerStandards);
        }

        public IEnumerable<IStandardCorrection> StandardCorrections {
            get { return standardCorrections; }
            set {
                // Null entries are dropped, and the wrapped no-speech correction is appended last
                // so Aggregate applies it after all the others.
                standardCorrections = value.AllNotNull().Append(wrappedNoSpeechCorrection).ToArray();
                // Only the first ICustomStandard is used, for the speech reserved range; it is
                // null when no correction implements it.
                customFreeFieldStandard = standardCorrections.OfType<ICustomStandard>().FirstOrDefault();
            }
        }

        public string CurrentToneStandard {
            get { return currentToneStandard; }
            set {
                // The name is placed inside a single-quoted XPath predicate and must match a
                // ToneStandard Name attribute exactly.
                var xPath = string.Format("ToneStandards/ToneStandard[@Name = '{0}']", value);
                toneStandard = XmlHelper.SelectSingleNode(standardsDoc.DocumentElement, xPath);
                // On a miss this throws before currentToneStandard and the calibration conditions
                // are assigned.
                if(toneStandard == null) {
                    throw new NullReferenceException("Standard not found");
                }
                // Writes the name back to the conditions, so a settings reload re-selects the same
                // standard.
                calibrationConditions.CurrentToneStandard = currentToneStandard = value;
            }
        }

        public string CurrentSpeechStandard {
            get { return currentSpeechStandard; }
            set {
                // A name that matches a custom standard is resolved through that standard's
                // BaseStandard attribute; any other name is itself taken as the base standard
                // name.
                var stdPath = "SpeechStandards/CustomStandards/SpeechStandard[@Name = '" + value + "']";
                customStandard = XmlHelper.SelectSingleNode(standardsDoc.DocumentElement, stdPath);
                var baseStandard = customStandard == null ? value : customStandard.GetAttribute("BaseStandard");

                // An empty base name arises from an empty value or from a custom standard with no
                // BaseStandard attribute, because XmlElement.GetAttribute returns an empty string
                // when the attribute is missing.
                var isNoForceStandard = baseStandard == "";
                // In that case the wrapped correction becomes ForceNoSpeechCorrection; otherwise
                // it becomes a VoidCorrection.
                wrappedNoSpeechCorrection.StandardCorrection = isNoForceStandard ? ForceNoSpeechCorrection.CreateNew() : (IStandardCorrection)new VoidCorrection();

                // With an empty base name the path has no predicate, so SelectSingleNode takes the
                // first base speech standard in document order.
                var xPath = "SpeechStandards/BaseStandards/SpeechStandard" + (isNoForceStandard ? "" : string.Format("[@Name = '{0}']", baseStandard));

                baseSpeechStandard = XmlHelper.SelectSingleNode(standardsDoc.DocumentElement, xPath);
                calibrationConditions.CurrentSpeechStandard = currentSpeechStandard = value;
            }
        }

        public IEnumerable<string> ToneStandards {
            // Only ToneStandard elements are listed, so the RootToneStandard never appears as a
            // choice.
            get { return XmlHelper.SelectNodes(standardsDoc.DocumentElement, "ToneStandards/ToneStandard/@Name").Cast<XmlNode>().Select(node => node.Value).ToList(); }
        }

        public IEnumerable<string> SpeechStandards {
            get{
                // The wildcard step collects names from both the base and the custom speech
                // standards, in document order.
                List<string> speechStandards = XmlHelper.SelectNodes(standardsDoc.DocumentElement, "SpeechStandards/*/SpeechStandard/@Name").OfType<XmlNode>().Select(node => node.Value).ToList();
                if (!SupportsNoSpeechStandard) {
                    // The SPL-mode entry is offered only while SupportsNoSpeechStandard is true.
                    speechStandards.Remove("No standard (SPL mode)");
                }
                return speechStandards;
            }
        }

        /// <summary>
        /// Reads and writes the calibration conditions directly; GetDefaultCalibrationLevel uses it
        /// to decide whether to add or subtract HLtoSPL.
        /// </summary>
        public LevelMode CalibrationMethod {
            get { return calibrationConditions.CalibrationMethod; }
            set { calibrationConditions.CalibrationMethod = value; }
        }

        public PreferredCalibrationLevel PreferredCalibrationLevel {
            get { return calibrationConditions.PreferredCalibrationLevel; }
            set { calibrationConditions.PreferredCalibrationLevel = value; }
        }

        public bool SupportsNoSpeechStandard { get; set; }

        /// <summary>
        /// Builds the full list for one transducer in three steps. Root tone entries come first,
        /// then entries of the current tone standard replace root entries with an equal key, then
        /// base speech entries are appended. Every entry has already passed through the standard
        /// corrections.
        /// </summary>
        public IList<CalibrationInfo> GetCalibrationInfo(TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            var calibrationInfos = new List<CalibrationInfo>();

            var xpath = string.Format("Transducer[@Name='{0}']/CalibrationData", transducerType);

            var nodes = XmlHelper.SelectNodes(rootToneStandard, xpath);

            calibrationInfos.AddRange(GetCalibrationInfos(transducerType, freeFieldMode, freeFieldAngle, nodes));

            nodes = XmlHelper.SelectNodes(toneStandard, xpath);
            // Tone standard entries only replace existing root entries; a tone standard entry with
            // no root counterpart is not added.
            foreach(XmlElement toneStandardNode in nodes) {
                var calibrationInfo = ReadCalibrationInfo(toneStandardNode, transducerType, freeFieldMode, freeFieldAngle);
                var i = calibrationInfos.FindIndex(value => value.KeyEquals(calibrationInfo));
                if(i >= 0) {
                    calibrationInfos[i] = calibrationInfo;
                }
            }

            // Speech entries are added only while a base speech standard is selected.
            if(baseSpeechStandard != null) {
                nodes = XmlHelper.SelectNodes(baseSpeechStandard, string.Format("Transducer[@Name='{0}']/CalibrationData", transducerType));
                calibrationInfos.AddRange(GetCalibrationInfos(transducerType, freeFieldMode, freeFieldAngle, nodes));
            }
            // A NaN conversion means the entry had no usable HLtoSPL after corrections, so it
            // cannot be calibrated and is dropped.
            calibrationInfos.RemoveAll(info => double.IsNaN(info.HlSplConversion));
            return calibrationInfos;
        }

        public static bool IsFreeField(TransducerType transducerType) {
            switch(transducerType) {
            case TransducerType.FreeField:
            case TransducerType.FreeFieldLeft:
            case TransducerType.FreeFieldRight:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// TENS outputs are counted as free-field here, alongside the direct and reverberant
        /// free-field outputs.
        /// </summary>
        public static bool IsFreeField(OutputTransducer output) {
            switch(output) {
            case OutputTransducer.FreeField:
            case OutputTransducer.FreeFieldDirect:
            case OutputTransducer.FreeFieldDirectLeft:
            case OutputTransducer.FreeFieldDirectRight:
            case OutputTransducer.FreeFieldReverberant:
            case OutputTransducer.FreeFieldReverberantLeft:
            case OutputTransducer.FreeFieldReverberantRight:
            case OutputTransducer.FreeFieldLeft:
            case OutputTransducer.FreeFieldRight:
            case OutputTransducer.Tens:
            case OutputTransducer.TensLeft:
            case OutputTransducer.TensRight:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// Turns the SignalType attribute text of the XML into the enum. The same text "Tone" gives
        /// WarbleTone for free-field transducers and PureTone otherwise. Other names are parsed
        /// case-sensitively, and any ArgumentException from parsing is rethrown with a generic
        /// message.
        /// </summary>
        public static SignalType ConvertSignalType(string signalString, bool freeField) {
            try {
                switch(signalString) {
                case "Tone":
                    return freeField ? SignalType.WarbleTone : SignalType.PureTone;
                case "NarrowBand":
                    return SignalType.NarrowBand;
                case "Speech":
                    return SignalType.SpeechLpMasked;
                case "SpeechNoiseILTASS":
                    return SignalType.SpeechNoiseILTASS;
                default:
                    return (SignalType) Enum.Parse(typeof(SignalType), signalString, false);
                }
            } catch (ArgumentException) {
                throw new ArgumentException("Signal type unknown.");
            }
        }

        /// <summary>
        /// Lets a custom standard correction decide the reserved range per transducer; without one
        /// the range is always StandardSpeechReservedRange.
        /// </summary>
        public int GetSpeechReservedRange(TransducerType transducerType) {
            return customFreeFieldStandard != null ? customFreeFieldStandard.GetSpeechReservedRange(transducerType) : StandardSpeechReservedRange;
        }

        /// <summary>
        /// Finds the Transducer element and reads the calibration level that matches
        /// PreferredCalibrationLevel. It then converts that level into the unit of
        /// CalibrationMethod with the given hlToSpl. For example, with SPL preferred, a
        /// CalibrationLevelSPL of 90, hlToSpl 7.5 and the HL method, the result is 82.5. With HL
        /// preferred, a level of 70 and the SPL method, the result is 77.5.
        /// </summary>
        public double GetDefaultCalibrationLevel(SignalType signalType, TransducerType transducerType, int frequency, FilterType standardFilter, double hlToSpl) {
            var isTone = IsToneSignal(signalType);
            // Tone standards carry the filter on the Transducer element, while speech standards
            // carry it on the CalibrationData element, so the predicate goes to whichever level
            // holds it.
            var xPath = string.Format(isTone ? "Transducer[@Name='{0}'][@Filter='{1}']" : "Transducer[@Name='{0}']", transducerType, standardFilter);
            // For tones the current tone standard is tried before the root tone standard; for
            // speech only the base speech standard is searched.
            var element = FindElement(signalType, xPath).FirstNotNull();
            var calibrationDataSuffix = isTone ? "" : string.Format("[@Filter='{0}']", standardFilter);
            // The shared path builder returns paths that begin with a slash, such as
            // "/CalibrationData[@SignalType='Speech'][@Filter='...']"; trimming the slash makes
            // the path relative to the Transducer element found above.
            var calibrationData = XmlHelper.SelectSingleNode(element, GetCalibrationDataXpath(signalType, calibrationDataSuffix, frequency).TrimStart('/'));

            double calibLevel;
            if(PreferredCalibrationLevel == PreferredCalibrationLevel.SPL) {
                calibLevel = XmlHelper.ReadValue(calibrationData, "CalibrationLevelSPL", double.NaN);
                if(double.IsNaN(calibLevel)) {
                    // Falls back to the Transducer's default attribute, and to double.MaxValue
                    // when neither the per-frequency value nor the default exists.
                    calibLevel = XmlHelper.ReadValue(element, "@DefaultCalibrationLevelSPL", double.MaxValue);
                }
                return CalibrationMethod != LevelMode.SPL ? (calibLevel - hlToSpl).Round(5) : calibLevel;
            }
            calibLevel = XmlHelper.ReadValue(calibrationData, "CalibrationLevelHL", double.NaN);
            if(double.IsNaN(calibLevel)) {
                calibLevel = XmlHelper.ReadValue(element, "@DefaultCalibrationLevelHL", double.MaxValue);
            }
            return CalibrationMethod != LevelMode.SPL ? calibLevel : (calibLevel + hlToSpl).Round(5);
        }

        public CalibrationInfo GetAudiometerStandardValue(SignalType signalType, TransducerType transducerType, int frequency, FilterType filterType, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            if(signalType == SignalType.Off) {
                // Off needs no standard entry and gets an all-zero result.
                return new CalibrationInfo(signalType, frequency, filterType, 0, 0, 0, 0, 0);
            }
            try {
                // A Default filter makes the path builder throw ArgumentException, which is not
                // caught below.
                var xPath = GetCalibrationDataXpath(transducerType, signalType, filterType, frequency);
                var element = FindElement(signalType, xPath).FirstNotNull();
                // The extended range mode caps the SPL maximum, and a matching custom element
                // replaces the HLtoSPL value before the corrections run.
                var calibrationInfo = CreateCalibrationInfo(signalType, frequency, filterType, element, GetExtendedRangeMode(transducerType), GetCustomElement(transducerType, signalType, frequency, filterType));

                return CorrectCalibrationInfo(calibrationInfo, transducerType, freeFieldMode, freeFieldAngle);
            } catch(NotImplementedException e) {
                throw new NotCalibratedException($"The audiometerstandard does not contain the following combination: SignalType={signalType}, frequency={frequency}, transducer={transducerType}, filter={filterType}. {e.GetType()}. {e.Message}", e);
            }
        }

        /// <summary>
        /// Derives an HL or SPL bound from the cached lowest and highest SPL maxima of all
        /// standards for the key. For example, take low 100, high 120, a damping limit of 5,
        /// MaxLevelHL 90 and HlSplConversion 10, which give an SPL maximum of 100. The HL upper
        /// bound is then 35 + 100 - 100 = 35, and the HL lower bound is 120 - 100 + 5 = 25.
        /// </summary>
        public double GetMinMaxCalibrationValue(CalibrationInfo calibrationInfo, TransducerType transducerType, LevelMode levelMode, bool returnMaxLevel) {
            var signalType = calibrationInfo.Signal;
            var frequency = calibrationInfo.Frequency;
            var filterType = calibrationInfo.Filter;
            var calibrationKey = new CalibrationKey(transducerType, signalType, frequency, filterType);
            var keyLevelValues = lowHighSplCache[calibrationKey];
            var speechMin = keyLevelValues[0];
            var toneMax = keyLevelValues[1];
            // The cached pair stays at MaxValue over MinValue when no standard had a MaxHL for the
            // key, and that case yields NaN.
            if(toneMax < speechMin) {
                return double.NaN;
            }
            var dampingLimit = dampingLimits[calibrationKey];
            var maxHl = calibrationInfo.MaxLevelHL + calibrationInfo.HlSplConversion;
            var maxHlMax = 35 + speechMin - maxHl;
            var maxHLMin = toneMax - maxHl + dampingLimit;
            // The same variable is reused for the SPL maximum, so the SPL pair is computed from
            // MaxLevelSPL instead of MaxHL plus the conversion.
            maxHl = calibrationInfo.MaxLevelSPL;
            var maxSplMax = 35 + speechMin - maxHl;
            var maxSplMin = toneMax - maxHl + dampingLimit;
            // The level mode picks the HL or the SPL pair, returnMaxLevel picks its upper or lower
            // bound, and the result is rounded to two decimals.
            return Math.Round(levelMode == LevelMode.HL ? returnMaxLevel ? maxHlMax : maxHLMin : returnMaxLevel ? maxSplMax : maxSplMin, 2);
        }

        public ExtendedRangeMode GetExtendedRangeMode(TransducerType transducer) {
            // The calibration transducer is always Off and is never cached.
            if(transducer == TransducerType.Calibration) {
                return ExtendedRangeMode.Off;
            }
            ExtendedRangeMode extendedRangeMode;
            // Custom and previously read modes take precedence over the XML.
            if(extRangeModes.TryGetValue(transducer, out extendedRangeMode)) {
                return extendedRangeMode;
            }
            // A transducer with no ExtRangeMode node reads as the empty text; the result is cached
            // for the lifetime of the instance.
            extendedRangeMode = extendedRangeModeConverter[XmlHelper.ReadValue(extRangeMode, string.Format("Transducer[@Name = '{0}']/ExtRangeMode", transducer), "")];
            extRangeModes.Add(transducer, extendedRangeMode);
            return extendedRangeMode;
        }

        /// <summary>
        /// An iterator: no lookup runs until the result is enumerated, and it reads whatever
        /// standards are selected at that moment. Frequency 0 in the path leaves out the frequency
        /// predicate, so every tone entry of the transducer and filter is scanned.
        /// </summary>
        public IEnumerable<LevelInfo> GetMaxLevels(SignalType signalType, TransducerType transducerType, IEnumerable<int> frequencies, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            var xPath = GetCalibrationDataXpath(transducerType, signalType, filterType, 0);
            var specificLevels = new List<LevelInfo>();
            var extendedRangeMode = GetExtendedRangeMode(transducerType);
            double hlToSpl;
            if(IsToneSignal(signalType)) {
                // The frequency set is materialized once so that both loops below can test
                // membership without enumerating the argument again.
                var frequencyArray = frequencies as int[] ?? frequencies.ToArray();
                // Tone standard levels are only collected and corrected here. One is yielded in
                // the root loop below only when a root entry at the same frequency equals it as a
                // LevelInfo, so a frequency found only in the tone standard is not returned.
                foreach(XmlElement toneStandardNode in XmlHelper.SelectNodes(toneStandard, xPath)) {
                    var frequency = XmlHelper.ReadValue(toneStandardNode, "@Frequency", 0);
                    if(frequencyArray.Contains(frequency)) {
                        var levelInfo = CreateLevelInfo(toneStandardNode, levelMode, frequency, signalType, extendedRangeMode, GetCustomElement(transducerType, signalType, frequency, filterType), out hlToSpl);
                        levelInfo = CorrectLevelInfo(levelInfo, transducerType, hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle);
                        if(!double.IsNaN(levelInfo.Level)) {
                            specificLevels.Add(levelInfo);
                        }
                    }
                }

                foreach(XmlElement rootToneStandardNode in XmlHelper.SelectNodes(rootToneStandard, xPath)) {
                    var frequency = XmlHelper.ReadValue(rootToneStandardNode, "@Frequency", 0);
                    if(frequencyArray.Contains(frequency)) {
                        var customElement = GetCustomElement(transducerType, signalType, frequency, filterType);
                        var levelInfo = CreateLevelInfo(rootToneStandardNode, levelMode, frequency, signalType, extendedRangeMode, customElement, out hlToSpl);
                        // On a match the already corrected tone standard level is yielded in place
                        // of the root level, and the corrections are not applied a second time.
                        var index = specificLevels.IndexOf(levelInfo);
                        if(index >= 0) {
                            yield return specificLevels[index];
                        } else {
                            levelInfo = CorrectLevelInfo(levelInfo, transducerType, hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle);
                            if(!double.IsNaN(levelInfo.Level)) {
                                yield return levelInfo;
                            }
                        }
                    }
                }
            } else if(frequencies.Contains(0)) {
                // The custom speech element is looked up once with frequency 0 and shared by every
                // speech node.
                var rootSpeechNode = GetCustomElement(transducerType, signalType, 0, filterType);
                foreach(XmlElement speechStandardNode in XmlHelper.SelectNodes(baseSpeechStandard, xPath)) {
                    var levelInfo = CreateLevelInfo(speechStandardNode, levelMode, 0, signalType, extendedRangeMode, rootSpeechNode, out hlToSpl);
                    levelInfo = CorrectLevelInfo(levelInfo, transducerType, hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle);
                    if(!double.IsNaN(levelInfo.Level)) {
                        yield return levelInfo;
                    }             
                }
            }
        }

        /// <summary>
        /// Decides whether the tone standards or the speech standard hold a signal's data. Off
        /// counts as non-tone, and a value not listed here throws.
        /// </summary>
        public static bool IsToneSignal(SignalType signalType) {
            switch(signalType) {
            case SignalType.PureTone:
            case SignalType.WarbleTone:
            case SignalType.NarrowBand:
            case SignalType.WhiteNoise:
            case SignalType.TenNoise:
            case SignalType.Calibration:
                return true;
            case SignalType.Off:
            case SignalType.SpeechNoise:
            case SignalType.SpeechLp:
            case SignalType.SpeechHp:
            case SignalType.SpeechBand:
            case SignalType.SpeechLpMasked:
            case SignalType.SpeechLpWfAmericanRecord:
            case SignalType.SpeechLaComplex:
            case SignalType.StarkeyMasked:
            case SignalType.SpeechNoiseILTASS:
            case SignalType.SpeechNoiseREICSRUB536:
            case SignalType.WhiteNoiseSpeech:
                return false;
            default:
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Narrower than non-tone: ILTASS, REICSRUB536 and white-noise speech signals and Off are
        /// not speech signals here.
        /// </summary>
        public static bool IsSpeechSignal(SignalType signalType) {
            switch(signalType) {
            case SignalType.SpeechNoise:
            case SignalType.SpeechLp:
            case SignalType.SpeechHp:
            case SignalType.SpeechBand:
            case SignalType.SpeechLpMasked:
            case SignalType.SpeechLpWfAmericanRecord:
            case SignalType.SpeechLaComplex:
            case SignalType.StarkeyMasked:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// Every value not listed, including Off and any value added to the enum later, counts as a
        /// speech standard signal, which adds one path level in GetLowHighSplValues.
        /// </summary>
        public static bool IsSpeechStandard(SignalType signalType) {
            switch(signalType) {
            case SignalType.PureTone:
            case SignalType.WarbleTone:
            case SignalType.NarrowBand:
            case SignalType.TenNoise:
            case SignalType.WhiteNoise:
            case SignalType.Calibration:
                return false;
            default:
                return true;
            }
        }

        /// <summary>
        /// Bone conductors and the sided flatbed transducers count as phones alongside the
        /// headphone and extra transducers.
        /// </summary>
        public static bool IsPhone(TransducerType transducerType) {
            switch(transducerType) {
            case TransducerType.Phone:
            case TransducerType.PhoneRight:
            case TransducerType.PhoneLeft:
            case TransducerType.Extra1:
            case TransducerType.Extra1Left:
            case TransducerType.Extra1Right:
            case TransducerType.Extra2:
            case TransducerType.Extra2Right:
            case TransducerType.Extra2Left:
            case TransducerType.BoneConductor:
            case TransducerType.FlatbedLeft:
            case TransducerType.BoneConductorLeft:
            case TransducerType.BoneConductorRight:
            case TransducerType.FlatbedRight:
                return true;
            default:
                return false;
            }
        }

        private static string GetCalibrationDataXpath(SignalType signalType, FilterType filterType, int frequency) {
            // Standards name concrete filters, so Default cannot be placed in an XPath predicate.
            if(filterType == FilterType.Default) {
                throw new ArgumentException("Filter must be specified explicitly.");
            }
            var filterXpath = string.Format("[@Filter='{0}']", filterType);
            return GetCalibrationDataXpath(signalType, filterXpath, frequency);
        }

        private static string GetCalibrationDataXpath(SignalType signalType, string filterXpath, int frequency) {
            switch(signalType) {
            case SignalType.Off:
                return filterXpath + "/CalibrationData[@SignalType='Off']";
            case SignalType.PureTone:
            case SignalType.Calibration:
            case SignalType.WarbleTone:
                return frequency == 0 ? filterXpath + "/CalibrationData[@SignalType='Tone']" : filterXpath + "/CalibrationData[@SignalType='Tone']" + string.Format("[@Frequency={0}]", frequency);
            case SignalType.NarrowBand:
                return frequency == 0 ? filterXpath + "/CalibrationData[@SignalType='NarrowBand']" : filterXpath + "/CalibrationData[@SignalType='NarrowBand']" + string.Format("[@Frequency={0}]", frequency);
            case SignalType.WhiteNoise:
                return filterXpath + "/CalibrationData[@SignalType='WhiteNoise']";
            case SignalType.SpeechNoise:
            case SignalType.SpeechLp:
            case SignalType.SpeechHp:
            case SignalType.SpeechBand:
            case SignalType.SpeechLpMasked:
            case SignalType.SpeechLpWfAmericanRecord:
            case SignalType.SpeechLaComplex:
            case SignalType.StarkeyMasked:
                return "/CalibrationData[@SignalType='Speech']" + filterXpath;
            case SignalType.SpeechNoiseREICSRUB536:
                return "/CalibrationData[@SignalType='SpeechNoise']" + filterXpath;
            case SignalType.SpeechNoiseILTASS:
                return "/CalibrationData[@SignalType='SpeechNoiseILTASS']" + filterXpath;
            case SignalType.WhiteNoiseSpeech:
                return "/CalibrationData[@SignalType='WhiteNoiseSpeech']" + filterXpath;
            case SignalType.TenNoise:
                return filterXpath + "/CalibrationData[@SignalType='TenNoise']";
            default:
                throw new ArgumentException();
            }
        }

        private static string GetCalibrationDataXpath(TransducerType transducerType, SignalType signalType, FilterType filterType, int frequency) {
            // Prefixing the Transducer step gives a path relative to a standard element, for
            // example "Transducer[@Name='T'][@Filter='F']/CalibrationData[@SignalType='Tone']".
            return string.Format("Transducer[@Name='{0}']", transducerType) + GetCalibrationDataXpath(signalType, filterType, frequency);
        }

        private static string GetCustomCalibrationDataXpath(TransducerType transducerType, SignalType signalType, FilterType filterType, int frequency) {
            // Custom standards group transducers: the path selects a group whose Transducers list
            // names the transducer, climbs back to the group and continues under its
            // CalibrationDatas.
            return string.Format("TransducerGroup/Transducers[ns:Transducer='{0}']/../CalibrationDatas", transducerType) + GetCalibrationDataXpath(signalType, filterType, frequency);
        }

        /// <summary>
        /// Missing values read as NaN. The SPL maximum is computed from the base values and capped
        /// by the mode's absolute maximum. When a custom element exists, MaxHL is shifted so that
        /// the SPL maximum stays the same under the custom conversion. For example, MaxHL 120 with
        /// HLtoSPL 7 and a custom HLtoSPL of 9 becomes 118.
        /// </summary>
        private static CalibrationInfo CreateCalibrationInfo(SignalType signalType, int frequency, FilterType filterType, XmlElement element, ExtendedRangeMode extendedRangeMode, XmlElement customElement) {
            var hlToSpl = XmlHelper.ReadValue(element, "HLtoSPL", double.NaN);
            var maxHl = XmlHelper.ReadValue(element, "MaxHL", double.NaN);
            var minHl = XmlHelper.ReadValue(element, "MinHL", double.NaN);
            var maxHlModeCorrected = Math.Min(maxHl + hlToSpl, extendedRangeMode.GetAbsoluteMax());
            if(customElement == null) {
                return new CalibrationInfo(signalType, frequency, filterType, hlToSpl, minHl, maxHl, 0, maxHlModeCorrected);
            }
            var customHlToSpl = XmlHelper.ReadValue(customElement, "HLtoSPL", double.NaN);
            maxHl = maxHl + hlToSpl - customHlToSpl;
            hlToSpl = customHlToSpl;
            return new CalibrationInfo(signalType, frequency, filterType, hlToSpl, minHl, maxHl, 0, maxHlModeCorrected);
        }

        internal static SignalType GetCalibrationSignal(SignalType signalType) {
            // Delegates to the SignalType extension method.
            return signalType.GetCalibrationSignal();
        }

        /// <summary>
        /// SPL mode returns the capped SPL maximum and leaves hlToSpl at the base value, ignoring
        /// any custom element. HL mode returns MaxHL unchanged without a custom element. With a
        /// custom element it re-expresses MaxHL under the custom conversion and returns that
        /// conversion through hlToSpl. For example, MaxHL 110, base 10 and custom 12 give 108 and
        /// hlToSpl 12.
        /// </summary>
        private static LevelInfo CreateLevelInfo(XmlElement node, LevelMode levelMode, int frequency, SignalType signalType, ExtendedRangeMode extendedRangeMode, XmlElement customElement, out double hlToSpl) {
            hlToSpl = XmlHelper.ReadValue(node, "HLtoSPL", double.NaN);
            var maxHl = XmlHelper.ReadValue(node, "MaxHL", double.NaN);
            var levelInfo = new LevelInfo(signalType, frequency, maxHl);
            if(levelMode == LevelMode.SPL) {
                return levelInfo.NewLevel(Math.Min(maxHl + hlToSpl, extendedRangeMode.GetAbsoluteMax()));
            }
            if(customElement == null) {
                return levelInfo;
            }
            maxHl += hlToSpl;
            hlToSpl = XmlHelper.ReadValue(customElement, "HLtoSPL", double.NaN);
            maxHl -= hlToSpl;
            return levelInfo.NewLevel(maxHl);
        }

        private void LoadSettings() {
            // The cache is cleared first; the setters then re-select the elements and write the
            // same names back to the conditions.
            lowHighSplCache.Clear();
            CurrentToneStandard = calibrationConditions.CurrentToneStandard;
            CurrentSpeechStandard = calibrationConditions.CurrentSpeechStandard;
        }

        public static string GetCoupler(TransducerType transducerType) {
            return CalibrationFeatures.GetCoupler(transducerType).ToString();
        }

        public void ClearCache(TransducerType transducerType) {
            // Matching keys are copied into an array before removal so the cache's entries are not
            // changed while they are being enumerated.
            lowHighSplCache.Entries.Where(entry => entry.Key.TransducerType == transducerType).Select(entry => entry.Key).ToArray().ForEach(key => lowHighSplCache.Remove(key));
        }

        /// <summary>
        /// Reads one CalibrationData element into a corrected CalibrationInfo, resolving the
        /// signal, frequency and filter from the XML itself.
        /// </summary>
        private CalibrationInfo ReadCalibrationInfo(XmlElement element, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            var freeField = IsFreeField(transducerType);
            var signalType = ConvertSignalType(element.GetAttribute("SignalType"), freeField);
            var frequency = XmlHelper.GetAttribute(element, "Frequency", 0);
            // Tone data sits at ToneStandards, then a standard, then Transducer, then
            // CalibrationData, and there the filter is on the parent Transducer. Speech data is
            // one level deeper and keeps the filter on CalibrationData.
            var attribute = element.ParentNode.ParentNode.ParentNode.LocalName == "ToneStandards" ? ((XmlElement) element.ParentNode).GetAttribute("Filter") : element.GetAttribute("Filter");
            // The filter text is parsed case-insensitively; a missing or unknown filter makes
            // Enum.Parse throw ArgumentException.
            var filterType = (FilterType) Enum.Parse(typeof(FilterType), attribute, true);
            var calibrationInfo = CreateCalibrationInfo(signalType, frequency, filterType, element, GetExtendedRangeMode(transducerType), GetCustomElement(transducerType, signalType, frequency, filterType));
            return CorrectCalibrationInfo(calibrationInfo, transducerType, freeFieldMode, freeFieldAngle);
        }

        private XmlElement GetCustomElement(string xpath) {
            // Custom values are sought only inside the currently selected custom speech standard.
            return XmlHelper.SelectSingleNode(customStandard, xpath);
        }

        private XmlElement GetCustomElement(TransducerType transducerType, SignalType signalType, int frequency, FilterType filterType) {
            var xPath = GetCustomCalibrationDataXpath(transducerType, signalType, filterType, frequency);
            return GetCustomElement(xPath);
        }

        /// <summary>
        /// Yields candidates in priority order and lazily, so callers that take the first non-null
        /// element skip any later query.
        /// </summary>
        private IEnumerable<XmlElement> FindElement(SignalType signalType, string xpath) {
            if(IsToneSignal(signalType)) {
                yield return XmlHelper.SelectSingleNode(toneStandard, xpath);
                yield return XmlHelper.SelectSingleNode(rootToneStandard, xpath);
            } else {
                //Root speech standard not supported
                yield return XmlHelper.SelectSingleNode(baseSpeechStandard, xpath);
            }
        }

        private CalibrationInfo CorrectCalibrationInfo(CalibrationInfo calibrationInfo, TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            // Each correction receives the previous one's result, in array order, ending with the
            // wrapped no-speech correction.
            return standardCorrections.Aggregate(calibrationInfo, (current, correction) => correction.CorrectCalibrationInfo(current, transducerType, freeFieldMode, freeFieldAngle));
        }

        private LevelInfo CorrectLevelInfo(LevelInfo levelInfo, TransducerType transducerType, double hlToSpl, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle) {
            // The lambda captures hlToSpl, so a change that one correction makes through ref is
            // seen by every later correction in the chain.
            return standardCorrections.Aggregate(levelInfo, (current, correction) => correction.CorrectLevelInfo(current, transducerType, ref hlToSpl, filterType, levelMode, freeFieldMode, freeFieldAngle));
        }

        private IEnumerable<CalibrationInfo> GetCalibrationInfos(TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle, XmlNodeList nodes) {
            foreach(XmlElement child in nodes) {
                var info = ReadCalibrationInfo(child, transducerType, freeFieldMode, freeFieldAngle);
                // Unsupported signals are dropped after reading, so their entries are still read
                // and corrected first.
                if(supportedSignals.Contains(info.Signal)) {
                    yield return info;
                }
            }
        }

        public void SetDampingLimits(IEnumerable<KeyValuePair<CalibrationKey, double>> limits) {
            // Limits accumulate across calls; nothing in this class removes them.
            dampingLimits.AddRange(limits);
        }

        /// <summary>
        /// Scans every standard in the document, not just the selected ones, for the key's entries.
        /// For each entry with a MaxHL it widens the range with both its capped SPL maximum and its
        /// MaxHL plus conversion. The result is {lowest, highest}, or {MaxValue, MinValue} when
        /// nothing matched.
        /// </summary>
        private double[] GetLowHighSplValues(CalibrationKey key) {
            var transducerType = key.TransducerType;
            var signalType = key.Signal;
            var frequency = key.Frequency;
            var filterType = key.Filter;
            // The absolute path starts at the document root; the two wildcards reach each tone
            // standard, including the root one, through ToneStandards.
            var xpath = "/AudiometerStandards/*/*/";
            if(IsSpeechStandard(signalType)) {
                // Speech standards sit one level deeper, under a BaseStandards or CustomStandards
                // group, so one more wildcard step is needed.
                xpath = xpath + "*/";
            }
            xpath = xpath + GetCalibrationDataXpath(transducerType, signalType, filterType, frequency);
            var nodes = XmlHelper.SelectNodes(standardsDoc.DocumentElement, xpath);
            var valueMax = double.MinValue;
            var valueMin = double.MaxValue;
            foreach (XmlElement node in nodes) {
                // Entries are read through the full correction chain with no free-field mode and
                // angle 0, and with the custom HLtoSPL of the currently selected custom standard.
                var info = ReadCalibrationInfo(node, transducerType, FreeFieldMode.None, 0);
                if(!double.IsNaN(info.MaxLevelHL)) {
                    var lowHighValue = info.MaxLevelSPL;
                    var highValue = info.MaxLevelHL + info.HlSplConversion;
                    valueMin = Math.Min(lowHighValue, valueMin);
                    valueMin = Math.Min(highValue, valueMin);
                    valueMax = Math.Max(lowHighValue, valueMax);
                    valueMax = Math.Max(highValue, valueMax);
                }
            }
            return new[]{valueMin, valueMax};
        }

        /// <summary>
        /// Returns true for the listed left outputs and false for the listed unsided or direct
        /// ones. All other outputs, right-side ones included, give null.
        /// </summary>
        public static bool? IsLeftSide(OutputTransducer outputTransducer) {
            switch(outputTransducer) {
            case OutputTransducer.HdA200Left:
            case OutputTransducer.TdhLeft:
            case OutputTransducer.FreeFieldReverberantLeft:
            case OutputTransducer.FlatbedLeft:
            case OutputTransducer.Hda300Left:
                return true;
            case OutputTransducer.HdA200:
            case OutputTransducer.Tdh:
            case OutputTransducer.FreeFieldReverberant:
            case OutputTransducer.Flatbed:
            case OutputTransducer.Hda300:
            case OutputTransducer.FreeFieldDirect:
                return false;
            default:
                return null;
            }
        }
    }
}
