/*
 * Caches calibration levels per output, parsed from XML, and answers level and frequency queries
 * from that cache. The constructor only subscribes to CalibrationChanged, so the cache stays empty
 * until the first event hands CreateCache a root element. After that, GetFrequencies tells which
 * signal and frequency combinations have data and GetCalibrationValue returns their levels.
 * GetTransducerType and GetOutputTransducer go through CheckOutput, which also consults the
 * free-field setup and the hardware's supported outputs. Every query reads the shared
 * calibrationData dictionary, which only CreateCache writes.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZALNERO.Common.AudiometerCore.Extentions;
    using ZALNERO.Common.GeneralHardware.Audiometer;
    using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
    using ZALNERO.Common.XmlTools;

    #endregion

    public class CalibrationValuesCached : ICalibrationReader
    {
        #region Fields

        private readonly CalibrationFeatures calibrationFeatures;
        private readonly FreeFieldSetup freeFieldSetup;
        /// <summary>
        /// Null until the first CheckOutput call that gets past the None and inactive checks, then
        /// a fixed copy of the supported outputs.
        /// </summary>
        private List<OutputTransducer> supportedOutputs;
        /// <summary>
        /// Keyed by output; CreateCache overwrites entries but never removes them, so an output
        /// missing from a later document keeps its earlier data.
        /// </summary>
        private readonly Dictionary<OutputTransducer, OutputsTrans> calibrationData = new Dictionary<OutputTransducer, OutputsTrans>();

        #endregion

        #region Constructors and Destructors

        public CalibrationValuesCached(FreeFieldSetup freeFieldSetup, CalibrationFeatures calibrationFeatures, ICalibrationValues calibrationValues)
        {
            this.freeFieldSetup = freeFieldSetup;
            this.calibrationFeatures = calibrationFeatures;
            // No initial read happens here: until CalibrationChanged fires, every query sees an
            // empty cache.
            calibrationValues.CalibrationChanged += CreateCache;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the level straight from the cache with no availability checks, so the output must
        /// be cached and the slot for this signal, frequency or filter filled, as GetFrequencies
        /// reports. The filter only matters for speech signals, where it indexes the three-slot
        /// arrays.
        /// </summary>
        public double GetCalibrationValue(OutputTransducer output, SignalType signalType, int frequency, FilterType filterType)
        {
            if (filterType == FilterType.AutoLinear)
            {
                throw new ArgumentOutOfRangeException("filterType", "FilterType cannot be AutoLinear");
            }
            var filter = AudiometerStandardCache.FilterTypeToFilterIndex(filterType);
            switch (signalType)
            {
                case SignalType.Pure:
                case SignalType.PureWarble:
                    // Pure and PureWarble share the Tone table; the frequency in Hz is turned into
                    // the table index.
                    return calibrationData[output].ToneCalibrationLevel.Tone[FrequenciesHelper.FrequencyToIndex(frequency)].CalibrationLevel;
                case SignalType.HighTone:
                    // HighTone uses the same Tone entry lowered by a fixed 11.44, so a stored 20.0
                    // gives 8.56.
                    return calibrationData[output].ToneCalibrationLevel.Tone[FrequenciesHelper.FrequencyToIndex(frequency)].CalibrationLevel - 11.44;
                case SignalType.NarrowBand:
                    return calibrationData[output].ToneCalibrationLevel.NarrowBand[FrequenciesHelper.FrequencyToIndex(frequency)].CalibrationLevel;
                case SignalType.WhiteNoise:
                case SignalType.HighPassWhiteNoise:
                    // Noise signals have one level per output, so the frequency is ignored.
                    return calibrationData[output].ToneCalibrationLevel.WhiteNoise.CalibrationLevel;
                case SignalType.TenNoise:
                    return calibrationData[output].ToneCalibrationLevel.TenNoise.CalibrationLevel;
                case SignalType.Carquinez:
                case SignalType.Auditec:
                case SignalType.CarquinezWarbled:
                case SignalType.NU6:
                case SignalType.NU6Warble:
                case SignalType.AutoKeyBoard:
                case SignalType.Maryland:
                case SignalType.Mandarin:
                    // All these speech materials share one Speech level per filter.
                    return calibrationData[output].SpeechCalibrationLevel.Speech[filter].CalibrationLevel;
                case SignalType.SpeechNoise:
                    return calibrationData[output].SpeechCalibrationLevel.SpeechNoise[filter].CalibrationLevel;
                case SignalType.SpeechNoiseIltass:
                    return calibrationData[output].SpeechCalibrationLevel.SpeechNoiseIltass[filter].CalibrationLevel;
                // Any signal type not listed above, including None, ends here.
                default:
                    throw new Exception("GetCalibrationValue : Not Calibrated!");
            }
        }

        /// <summary>
        /// As an iterator, nothing here runs until enumeration starts, so even the AutoLinear
        /// exception surfaces on the first MoveNext rather than at the call.
        /// </summary>
        public IEnumerable<Int32> GetFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType)
        {
            if (filterType == FilterType.AutoLinear)
            {
                throw new ArgumentOutOfRangeException("filterType", "FilterType cannot be AutoLinear");
            }
            // None for output or signal gives an empty sequence instead of an error.
            if (output == OutputTransducer.None || signalType == SignalType.None)
            {
                yield break;
            }
            // The local field speaker only counts when the free-field setup has more than one
            // speaker.
            if (output == OutputTransducer.LocalFieldSpeaker && freeFieldSetup.SpeakerCount() <= 1)
            {
                yield break;
            }
            if (!calibrationData.ContainsKey(output))
            {
                yield break;
            }
            switch (signalType)
            {
                case SignalType.Pure:
                case SignalType.PureWarble:
                case SignalType.HighTone:
                    // HighTone lists the same frequencies as Pure because both read the Tone
                    // table; a frequency is reported only where its slot is non-null.
                    foreach (var frequencyIndex in FrequenciesHelper.Indexes)
                    {
                        if (calibrationData[output].ToneCalibrationLevel != null && calibrationData[output].ToneCalibrationLevel.Tone[frequencyIndex] != null)
                        {
                            yield return FrequenciesHelper.IndexToFrequency(frequencyIndex);
                        }
                    }
                    break;
                case SignalType.NarrowBand:
                    foreach (var frequencyIndex in FrequenciesHelper.Indexes)
                    {
                        if (calibrationData[output].ToneCalibrationLevel != null && calibrationData[output].ToneCalibrationLevel.NarrowBand[frequencyIndex] != null)
                        {
                            yield return FrequenciesHelper.IndexToFrequency(frequencyIndex);
                        }
                    }
                    break;
                case SignalType.WhiteNoise:
                case SignalType.HighPassWhiteNoise:
                    if (calibrationData[output].ToneCalibrationLevel != null && calibrationData[output].ToneCalibrationLevel.WhiteNoise != null)
                    {
                        // A single 0 marks a signal that is calibrated without test frequencies.
                        yield return 0;
                    }
                    break;
                case SignalType.TenNoise:
                    if (calibrationData[output].ToneCalibrationLevel != null && calibrationData[output].ToneCalibrationLevel.TenNoise != null)
                    {
                        yield return 0;
                    }
                    break;
                case SignalType.SpeechNoise:
                    // Only the array's presence is tested, and CreateCache creates it on the first
                    // entry of any filter.
                    if (calibrationData[output].SpeechCalibrationLevel != null && calibrationData[output].SpeechCalibrationLevel.SpeechNoise != null)
                    {
                        yield return 0;
                    }
                    break;
                case SignalType.SpeechNoiseIltass:
                    if (calibrationData[output].SpeechCalibrationLevel != null && calibrationData[output].SpeechCalibrationLevel.SpeechNoiseIltass != null)
                    {
                        yield return 0;
                    }
                    break;
                default:
                    // Remaining types report 0 only if AudiometerStandard counts them as speech
                    // and a Speech array was read.
                    if (AudiometerStandard.IsSpeechSignal(signalType) && calibrationData[output].SpeechCalibrationLevel != null && calibrationData[output].SpeechCalibrationLevel.Speech != null)
                    {
                        yield return 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// None is returned both for outputs CheckOutput rejects and for supported outputs with no
        /// cached data; unsupported active outputs throw from CheckOutput instead.
        /// </summary>
        public TransducerType GetTransducerType(OutputTransducer output)
        {
            if (!CheckOutput(output))
            {
                return TransducerType.None;
            }
            return calibrationData[output].TransducerType;
        }

        /// <summary>
        /// Returns the hardware-control OutputTransducer, a different type from the parameter; the
        /// conversion uses the cached transducer type, so the same exceptions as GetTransducerType
        /// apply.
        /// </summary>
        public ZALNERO.Common.HardwareControl.Hardware.OutputTransducer GetOutputTransducer(OutputTransducer transducer)
        {
            return CalibrationValues.GetOutputTransducer(transducer, GetTransducerType(transducer));
        }

        public int GetFreeFieldAngle(OutputTransducer outputTransducer)
        {
            return freeFieldSetup.GetFreeFieldAngle(outputTransducer);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles CalibrationChanged: each child element of root describes one output and replaces
        /// that output's entry with freshly read tone and speech data. An exception part way
        /// through leaves the outputs already handled in this call updated and the rest as they
        /// were.
        /// </summary>
        private void CreateCache(System.Xml.XmlElement root)
        {
            foreach (var transelement in root.ChildNodes.OfType<System.Xml.XmlElement>())
            {
                // Enum.Parse throws for a missing or unknown Output name, which stops the whole
                // update.
                var output = (OutputTransducer) Enum.Parse(typeof (OutputTransducer), transelement.GetAttribute("Output"));
                OutputsTrans outputsTrans;
                calibrationData[output] = outputsTrans = new OutputsTrans
                                                             {
                                                                 TransducerType = XmlHelper.ReadValue(transelement, "@Type", TransducerType.None),
                                                                 Serial = XmlHelper.ReadValue(transelement, "@Serial", ""),
                                                                 Coupler = XmlHelper.ReadValue(transelement, "@Coupler", "")
                                                             };
                // The foreach casts every child node to XmlElement, so an output element must
                // contain only elements.
                foreach (System.Xml.XmlElement calibrationdata in transelement.ChildNodes)
                {
                    switch (calibrationdata.Name)
                    {
                        case "Tone":
                            // A new ToneData is made for each Tone element, so a second Tone
                            // element for the same output discards the first.
                            ToneData toneData = outputsTrans.ToneCalibrationLevel = new ToneData();
                            foreach (System.Xml.XmlElement data in calibrationdata.ChildNodes)
                            {
                                // Entries without a CalibrationLevel child are skipped.
                                var caliblevel = data != null ? data["CalibrationLevel"] : null;
                                if (caliblevel != null)
                                {
                                    // XmlConvert reads the invariant XML number format, so the
                                    // value parses the same under any culture setting.
                                    var calibration = new CalibrationData(System.Xml.XmlConvert.ToDouble(caliblevel.InnerText));
                                    // Unrecognised SignalType attributes fall through and are
                                    // ignored.
                                    switch (data.GetAttribute("SignalType"))
                                    {
                                        case "Tone":
                                            var frequency = FrequenciesHelper.ReadIndex(data);
                                            // A negative index from ReadIndex is treated as an
                                            // unknown frequency and aborts the update.
                                            if (frequency < 0)
                                            {
                                                throw new Exception("Frequency doesn't exist (Tone), " + frequency);
                                            }
                                            toneData.Tone[frequency] = calibration;
                                            break;
                                        case "NarrowBand":
                                            var frequency2 = FrequenciesHelper.ReadIndex(data);
                                            if (frequency2 < 0)
                                            {
                                                throw new Exception("Frequency doesn't exist (NarrowBand), " + frequency2);
                                            }
                                            toneData.NarrowBand[frequency2] = calibration;
                                            break;
                                        case "WhiteNoise":
                                            toneData.WhiteNoise = calibration;
                                            break;
                                        case "TenNoise":
                                            toneData.TenNoise = calibration;
                                            break;
                                    }
                                }
                            }
                            break;
                        case "Speech":
                            SpeechData speechData = outputsTrans.SpeechCalibrationLevel = new SpeechData();
                            foreach (System.Xml.XmlElement data in calibrationdata.ChildNodes)
                            {
                                System.Xml.XmlElement caliblevel = data != null ? data["CalibrationLevel"] : null;
                                if (caliblevel != null)
                                {
                                    var calibration = new CalibrationData(System.Xml.XmlConvert.ToDouble(caliblevel.InnerText));
                                    // The filter index is read before the signal type is known and
                                    // serves whichever speech array the entry belongs to.
                                    int filter = AudiometerStandardCache.XmlFilterToFilterIndex(data);
                                    switch (data.GetAttribute("SignalType"))
                                    {
                                        case "SpeechNoise":
                                            // Each speech array is created on its first entry with
                                            // three slots, one per filter index, so filters absent
                                            // from the XML stay null.
                                            if (speechData.SpeechNoise == null)
                                            {
                                                speechData.SpeechNoise = new CalibrationData[3];
                                            }
                                            speechData.SpeechNoise[filter] = calibration;
                                            break;
                                        case "Speech":
                                            if (speechData.Speech == null)
                                            {
                                                speechData.Speech = new CalibrationData[3];
                                            }
                                            speechData.Speech[filter] = calibration;
                                            break;
                                        case "SpeechNoiseILTASS":
                                            if (speechData.SpeechNoiseIltass == null)
                                            {
                                                speechData.SpeechNoiseIltass = new CalibrationData[3];
                                            }
                                            speechData.SpeechNoiseIltass[filter] = calibration;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }
                // Runs after every output element, so BoneForeheadB71 always mirrors the latest
                // BoneForehead entry.
                OutputsTrans forehead;
                if (calibrationData.TryGetValue(OutputTransducer.BoneForehead, out forehead))
                {
                    // The alias shares the forehead's ToneData and SpeechData objects rather than
                    // copies, takes a transducer type mapped from the forehead's, and gets an
                    // empty coupler.
                    calibrationData[OutputTransducer.BoneForeheadB71] = new OutputsTrans
                                                                            {
                                                                                TransducerType = CalibrationValues.GetBoneForeheadTranducerType(forehead.TransducerType),
                                                                                Serial = forehead.Serial,
                                                                                Coupler = "",
                                                                                ToneCalibrationLevel = forehead.ToneCalibrationLevel,
                                                                                SpeechCalibrationLevel = forehead.SpeechCalibrationLevel
                                                                            };
                }
            }
        }

        /// <summary>
        /// Order matters: None and outputs the free-field setup marks inactive return false before
        /// the hardware check, so only active outputs can raise NotSupportedException. Otherwise
        /// the result says whether data for the output is cached.
        /// </summary>
        private bool CheckOutput(OutputTransducer output)
        {
            if (output == OutputTransducer.None)
            {
                return false;
            }
            if (!freeFieldSetup.IsActive(output))
            {
                return false;
            }
            if (supportedOutputs == null)
            {
                // The supported list is copied once and kept, so later changes to SupportedOutputs
                // do not reach it.
                supportedOutputs = new List<OutputTransducer>(calibrationFeatures.SupportedOutputs);
            }
            if (!supportedOutputs.Contains(output))
            {
                throw new NotSupportedException("The transducer " + output + " is not supported by this hardware.");
            }
            return calibrationData.ContainsKey(output);
        }

        /// <summary>
        /// Within this class this nested type hides the namespace-level CalibrationData, so every
        /// CalibrationData here holds only a single reference level.
        /// </summary>
        private class CalibrationData
        {
            #region Fields

            public readonly double CalibrationLevel;

            #endregion

            #region Constructors and Destructors

            public CalibrationData(double calibrationLevel)
            {
                CalibrationLevel = calibrationLevel;
            }

            #endregion
        }

        private class ToneData
        {
            #region Fields

            public CalibrationData WhiteNoise;
            public CalibrationData TenNoise;
            /// <summary>
            /// Fixed at 32 slots indexed by FrequenciesHelper indexes; null means no calibration at
            /// that frequency.
            /// </summary>
            public readonly CalibrationData[] Tone = new CalibrationData[32];
            public readonly CalibrationData[] NarrowBand = new CalibrationData[32];

            #endregion
        }

        /// <summary>
        /// Each array stays null until CreateCache reads an entry of that kind.
        /// </summary>
        private class SpeechData
        {
            #region Fields

            public CalibrationData[] Speech;
            public CalibrationData[] SpeechNoise;
            public CalibrationData[] SpeechNoiseIltass;

            #endregion
        }

        /// <summary>
        /// One cached output: its identifying attributes plus its tone and speech tables, either of
        /// which is null if the XML had no such element.
        /// </summary>
        private class OutputsTrans
        {
            #region Properties

            public TransducerType TransducerType { get; set; }
            public string Coupler { get; set; }
            public string Serial { get; set; }
            public ToneData ToneCalibrationLevel { get; set; }
            public SpeechData SpeechCalibrationLevel { get; set; }

            #endregion
        }

        #endregion
    }
}
