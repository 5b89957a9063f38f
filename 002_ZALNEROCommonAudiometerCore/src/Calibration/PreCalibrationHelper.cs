/*
 * Builds a correction table keyed by transducer type and filter type, each table holding
 * differences per frequency, target signal type and source signal type, and applies it to live
 * calibration values. For each output, LoadPreCalibration picks the table matching the setup's
 * transducer type and its Linearized flag. It then collects the calibrated frequencies of every
 * source signal type the table uses. For each entry at such a frequency, it writes the source
 * value plus the difference into the target signal's element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.AudiometerCore.Properties;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    /// <summary>
    /// Helper class for loading a calibration file from an xml file included as a resource in this programme.
    /// </summary>
    /// <seealso cref="Resources.PreCalibration"/>
    internal class PreCalibrationHelper
    {
        /// <summary>
        /// Struct keys compare by all their fields, so there is one table per transducer and filter
        /// pair.
        /// </summary>
        private struct TransducerKey
        {
            internal TransducerType TransducerType;
            internal FilterType FilterType;

            public override string ToString()
            {
                return string.Format("{0} ({1})", TransducerType, FilterType);
            }
        }

        private struct SignalKey
        {
            internal int Frequency;
            internal SignalType SignalType;
            internal SignalType SourceSignalType;

            public override string ToString()
            {
                return string.Format("{0}Hz {1} from {2}", Frequency, SignalType, SourceSignalType);
            }
        }

        private readonly Dictionary<TransducerKey, Dictionary<SignalKey, double>> corrections = new Dictionary<TransducerKey, Dictionary<SignalKey, double>>();

        public PreCalibrationHelper()
        {
            var doc = XmlHelper.Load(Resources.PreCalibration);
            foreach (System.Xml.XmlElement transducerElement in XmlHelper.SelectNodes(doc.DocumentElement, "FrequencyDependant/Transducer"))
            {
                // ReadValue receives TDH39 and Nfbuf as defaults; a repeated transducer and filter
                // pair makes Dictionary.Add throw ArgumentException.
                var transducerType = transducerElement.ReadValue("@Name", TransducerType.TDH39);
                var filterType = transducerElement.ReadValue("@Filter", FilterType.Nfbuf);
                corrections.Add(new TransducerKey { TransducerType = transducerType, FilterType = filterType }, ToDictionary(transducerElement));
            }
        }

        private static Dictionary<SignalKey, double> ToDictionary(System.Xml.XmlElement transducerElement)
        {
            // Each ConversionData element becomes one entry; two elements with the same frequency,
            // signal type and source signal type make ToDictionary throw ArgumentException.
            return XmlHelper.SelectNodes(transducerElement, "ConversionData").Cast<System.Xml.XmlElement>().ToDictionary(xmlElement => new SignalKey
            {
                Frequency = xmlElement.ReadValue("@Frequency", 0),
                SignalType = xmlElement.ReadValue("@SignalType", SignalType.Pure_Tone),
                SourceSignalType = xmlElement.ReadValue("@SourceSignalType", SignalType.Pure_Tone),
            }, xmlElement => xmlElement.ReadValue("Difference", 0.0));
        }

        internal void LoadPreCalibration(IEnumerable<OutputTransducer> outputs, ICalibrationValues calibrationValues)
        {
            foreach (var outputTransducer in outputs)
            {
                var transducerSetup = calibrationValues.GetTransducerSetup(outputTransducer);
                var transducerType = transducerSetup.TransducerType;
                // The filter follows the setup, so non-linearised setups such as FreeFieldSetup
                // read the Nfbuf tables.
                var filterType = transducerSetup.Linearized ? FilterType.Linearised : FilterType.Nfbuf;
                var id = new TransducerKey { TransducerType = transducerType, FilterType = filterType };
                if (corrections.ContainsKey(id))
                {
                    // Frequencies are fetched once per distinct source signal type, not once per
                    // entry.
                    var corrsBySignal = corrections[id].Keys.Select(key => key.SourceSignalType).Distinct().ToDictionary(signalType => signalType, signalType =>
                    {
                        var frequencys = calibrationValues.GetFrequencies(outputTransducer, signalType, filterType);
                        return new SimpleSortedList<int>(frequencys);
                    });
                    foreach (var correct in corrections[id])
                    {
                        var signalKey = correct.Key;
                        var frequency = signalKey.Frequency;
                        var sourceSignal = signalKey.SourceSignalType;
                        // Entries at frequencies for which the source signal has no calibration
                        // are skipped.
                        if (corrsBySignal[sourceSignal].Contains(frequency))
                        {
                            // Example: an entry for 1000 Hz from Pure_Tone with a Difference of
                            // 2.5, where the Pure_Tone value at 1000 Hz is 10.0, sets the entry's
                            // SignalType element at 1000 Hz to 12.5.
                            var uncorrected = calibrationValues.GetCalibrationValue(outputTransducer, sourceSignal, frequency, filterType);
                            uncorrected += correct.Value;
                            var valuesEntry = calibrationValues.GetCalibrationElement(outputTransducer, signalKey.SignalType, frequency, filterType);
                            calibrationValues.SetCalibrationValue(valuesEntry, uncorrected);
                        }
                    }
                }
            }
        }
    }
}
