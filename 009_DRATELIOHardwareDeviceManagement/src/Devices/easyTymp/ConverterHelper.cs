/*
 * Converts one parsed device measurement per call into test-data records (ETF1, ETF2, reflex,
 * reflex decay, tympanogram) and appends each record to a collection the caller supplies. Settings
 * are read with absolute XPath queries under Data/RecordedData/Settings/TypeSettings, a path that
 * PrepareSettingsNode creates by wrapping a Settings fragment and reloading it as its own
 * document. Most curve methods borrow x/y lists from the caller: they fill the lists, copy them
 * into arrays and clear them again, so the same lists can be reused for the next curve. Impedance
 * curves are compensated and then rounded to four decimals, and pass/refer status is set only when
 * the showPassFail flag asks for it.
 */
namespace DRATELIO.Hardware.DeviceManagement.Devices.easyTymp
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Common.Logging.Enums;
    using Common.TestData.Enums;
    using Common.TestData.Impedance.AdvancedData;
    using Common.TestData.Impedance.Measurements;
    using easyTympConnector.Interfaces;
    using easyTympConnector.RootObjects;
    using SybeNo.Class;
    using DRATELIO.Hardware.DeviceManagement.Class;

    /// <summary>
    /// Static-only helper; its methods share no state, apart from the scratch lists that callers
    /// pass in.
    /// </summary>
    internal class ConverterHelper
    {
        /// <summary>
        /// Probe frequency at which impedance curves are shifted using their own maximum instead of
        /// the channel volume.
        /// </summary>
        private const int ThousandHertz = 1000;


        /// <summary>
        /// Builds a single ETF1 record from every tympanogram in the array, with one Curves entry
        /// per tympanogram, and then adds it to etf1List. If the array is empty, the record is
        /// still added, with an empty Curves array and ChannelVolume left unset. The Frequency
        /// property is overwritten on every pass, so it ends up holding the last tympanogram's
        /// probe frequency.
        /// </summary>
        internal static void Etf1(XmlNode settingsElement, easyTympConnector.Measurements.Tympanogram[] deviceTympanogram, ICollection<ETF1> etf1List, EarSide earSide, int pumpSpeed)
        {
            var etf1 = new ETF1 { PumpSpeed = pumpSpeed };

            // The query starts with "//", so it searches the whole owner document, not only the
            // nodes beneath settingsElement.
            XmlNode XmlTimpNorm = settingsElement.SelectSingleNode("//Test//Data//RecordedData//Settings//TypeSettings//Etf1");
            if (null != XmlTimpNorm)
            {
                // The box is created only when the Etf1 settings node exists; a box field whose
                // value is missing or fails to parse keeps its default.
                etf1.NormativeBox = new NormativeBox();

                for (int i = 0; i < XmlTimpNorm.ChildNodes.Count; i++)
                {
                    switch (XmlTimpNorm.ChildNodes[i].Name)
                    {
                        case "NormativeBoxMinPressure":
                            if (!int.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, out int minPressure))
                            {
                                MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMinPressure invalid value (parsing issue)");
                                // The continue skips the assignment, which leaves this box field
                                // at its default, and moves on to the next child node.
                                continue;
                            }

                            etf1.NormativeBox.MinPressure = minPressure;
                            break;
                        case "NormativeBoxMaxPressure":
                            if (!int.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, out int maxPressure))
                            {
                                MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMaxPressure invalid value (parsing issue)");
                                continue;
                            }

                            etf1.NormativeBox.MaxPressure = maxPressure;
                            break;
                        case "NormativeBoxMinVolume":
                            // The invariant culture means the volume has to use a dot decimal
                            // separator, whatever the machine's locale.
                            if (!double.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double minVolume))
                            {
                                MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMinVolume invalid value (parsing issue)");
                                continue;
                            }

                            etf1.NormativeBox.MinVolume = minVolume;
                            break;
                        case "NormativeBoxMaxVolume":
                            if (!double.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double maxVolume))
                            {
                                MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMaxVolume invalid value (parsing issue)");
                                continue;
                            }

                            etf1.NormativeBox.MaxVolume = maxVolume;
                            break;
                    }
                }
            }

            etf1.EarSide = earSide;
            etf1.Curves = new Etf1Data[deviceTympanogram.Length];
            var etf1Impedance = new List<double>();
            var xPressures = new List<double>();

            // actual data
            for (var j = 0; j < deviceTympanogram.Length; j++)
            {
                // The lists are cleared for each curve, and ToArray copies them, so every curve
                // gets its own arrays.
                xPressures.Clear();
                etf1Impedance.Clear();

                // take ear volume from first tymp present in list, because TT generates for every frequency a tymp and the easyTymp unit only for one
                if (0 == j)
                {
                    // Every curve below is compensated with this single ear volume, which comes
                    // from the first tympanogram.
                    etf1.ChannelVolume = deviceTympanogram[0].EarVolume;
                }

                // Frequency
                etf1.Frequency = deviceTympanogram[j].ProbeFrequency;

                // Peak Pressure
                etf1.Curves[j] = new Etf1Data { Pressure = deviceTympanogram[j].PeakPressure };

                // Impedance compensation with Channel Volume
                if (ThousandHertz == deviceTympanogram[j].ProbeFrequency)
                {
                    // At 1000 Hz the curve is shifted so that its maximum equals PeakCompliance:
                    // with a maximum of 1.8 and a peak of 0.6, eq is 1.2, so 1.8 becomes 0.6 and
                    // 1.5 becomes 0.3. Without a peak, the curve's lowest point becomes 0, as in
                    // Tympanogram. LINQ Max throws on an empty impedance list.
                    var maxImpedance = deviceTympanogram[j].ImpedanceList.Max();
                    var eq = deviceTympanogram[j].PeakCompliance.Equals(double.MaxValue)
                        ? maxImpedance - (maxImpedance - deviceTympanogram[j].ImpedanceList.Min())
                        : maxImpedance - deviceTympanogram[j].PeakCompliance;
                    etf1Impedance.AddRange(deviceTympanogram[j].ImpedanceList.ConvertAll(d => d - eq));
                }
                else
                {
                    // At any other frequency the channel volume is subtracted from every point:
                    // with a volume of 1.1, a point of 1.6 becomes 0.5.
                    etf1Impedance.AddRange(deviceTympanogram[j].ImpedanceList.ConvertAll(d => d - etf1.ChannelVolume));
                }

                for (int add = 0; add < etf1Impedance.Count; add++)
                {
                    // Math.Round with no mode argument rounds midpoints to even, to four decimals.
                    etf1Impedance[add] = Math.Round(etf1Impedance[add], 4);
                }

                xPressures.AddRange(deviceTympanogram[j].PressureList.ConvertAll(d => d - etf1.ChannelVolume));
                etf1.Curves[j].XAxisData = xPressures.ToArray();
                etf1.Curves[j].YAxisData = etf1Impedance.ToArray();
                // NumberOfPoints counts the pressure points, and nothing checks that the impedance
                // array has the same length.
                etf1.Curves[j].NumberOfPoints = xPressures.Count;
            }

            etf1List.Add(etf1);
        }


        /// <summary>
        /// Converts one ETF2 measurement into time/pressure curves plus the lists of tube closed
        /// and open events. The cast throws InvalidCastException when the measurement is not an
        /// EtfPerforated. If xList or yList is null, the matching axis array stays null.
        /// </summary>
        internal static void Etf2(IEasyTympMeasurement measurement, List<double> xList, List<double> yList, ICollection<ETF2> etf2List, EarSide currentEar)
        {
            var curEtf2Measurement = (easyTympConnector.Measurements.EtfPerforated)measurement;
            var etf2 = new ETF2
            {
                EarSide = currentEar,
                StartPressure = curEtf2Measurement.StartPressure,
            };

            foreach (var measurementPoint in curEtf2Measurement.MeasurementDataList)
            {
                // The time goes through an invariant-culture string and is parsed back; a point
                // whose text fails to parse is logged and left out of both lists, so the two axes
                // stay the same length.
                if (!double.TryParse(measurementPoint.Time.ToString(CultureInfo.InvariantCulture), out double time))
                {
                    MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "ETF2 Time invalid value (parsing issue)");
                    continue;
                }
                // Dividing by 1000 scales the time, so 2500 becomes 2.5.
                time /= 1000;
                xList?.Add(time);
                yList?.Add(measurementPoint.Pressure);
            }

            etf2.XAxisData = xList?.ToArray();
            // The list is cleared only after ToArray has copied it, which leaves it empty for the
            // caller's next measurement.
            xList?.Clear();
            etf2.YAxisData = yList?.ToArray();
            yList?.Clear();

            // Event points are copied one by one; an empty source list gives an empty array, not
            // null.
            etf2.CloseList = new OpenCloseListValues[curEtf2Measurement.EustaticTubeClosed.Count];
            for (var i = 0; i < curEtf2Measurement.EustaticTubeClosed.Count; i++)
            {
                etf2.CloseList[i] = new OpenCloseListValues
                {
                    Pressure = curEtf2Measurement.EustaticTubeClosed[i].Pressure,
                    Time = curEtf2Measurement.EustaticTubeClosed[i].Time,
                };
            }

            etf2.OpenList = new OpenCloseListValues[curEtf2Measurement.EustaticTubeOpenList.Count];
            for (var i = 0; i < curEtf2Measurement.EustaticTubeOpenList.Count; i++)
            {
                etf2.OpenList[i] = new OpenCloseListValues
                {
                    Pressure = curEtf2Measurement.EustaticTubeOpenList[i].Pressure,
                    Time = curEtf2Measurement.EustaticTubeOpenList[i].Time,
                };
            }

            etf2List.Add(etf2);
        }


        /// <summary>
        /// Pulls the protocol name text out of the session setup XML, and leaves an empty string
        /// when the session, its Setup or a ProtocolName element is missing.
        /// </summary>
        internal static void GetProtocolName(Session session, out string protocolName)
        {
            protocolName = string.Empty;
            if (null == session?.Setup)
            {
                return;
            }


            protocolName = session.Setup.OuterXml;
            // Namespaces are removed so that the plain tag names in the regex match the serialized
            // text.
            protocolName = protocolName.RemoveAllXmlNamespaces();

            Regex protocolNameRegex = new Regex("<ProtocolName>(.*)</ProtocolName>");
            // When nothing matches, Groups[1] is an empty group, so the result is an empty string.
            // The greedy ".*" does not cross line breaks, and within one line it captures from the
            // first opening tag to the last closing tag.
            protocolName = protocolNameRegex.Match(protocolName).Groups[1].ToString();
        }


        /// <summary>
        /// Turns the node at index nodeCount into its own XmlDocument, with Settings wrapped in
        /// Data and RecordedData so that the converters' XPath queries find it. It returns false,
        /// with settingsElement null, when the list is null or the XmlNodeList indexer returns null
        /// for an out-of-range index.
        /// </summary>
        internal static bool PrepareSettingsNode(XmlNodeList nodelist, int nodeCount, out XmlElement settingsElement)
        {
            settingsElement = null;

            if (nodelist?[nodeCount] == null)
            {
                return false;
            }

            var sb = new StringBuilder(nodelist[nodeCount].OuterXml);
            // Line breaks are removed before the tag replacements.
            sb.Replace("\r\n", string.Empty);
            // Only an exact "<Settings>" tag, with no attributes, is matched, and every occurrence
            // in the text gets wrapped.
            sb.Replace("<Settings>", "<Data><RecordedData><Settings>");
            sb.Replace("</Settings>", "</Settings></RecordedData></Data>");

            var settingsData = sb.ToString();
            settingsData = settingsData.RemoveAllXmlNamespaces();
            var doc = new XmlDocument();
            // LoadXml throws XmlException when the rewritten text is not well-formed, so this
            // method can also fail by throwing, not only by returning false.
            doc.LoadXml(settingsData);
            settingsElement = doc.DocumentElement;

            return true;
        }


        /// <summary>
        /// Adds one Reflex record for each sub-reflex (stimulus level) of the measurement, all
        /// sharing the stimulus type, mode, sensitivity and timing read once at the start. If yList
        /// and xList are null, the axis data and NumberOfPoints are left unset.
        /// </summary>
        internal static void Reflex(IEasyTympMeasurement measurement, XmlNode settingsElement, List<double> yList, List<double> xList, ICollection<Reflex> reflexList, EarSide earSide, bool isReflexReversed, bool showPassFail)
        {
            // This default stays in place unless the settings name one of the four accepted
            // stimulus types.
            var stimulusType = StimulusType.NonlinearTone;

            var reflexMeasurement = (easyTympConnector.Measurements.Reflex)measurement;

            // Stimulus for the reflex to start
            XmlNode xmlGrowthReflex = settingsElement.SelectSingleNode("//Test//Data//RecordedData//Settings//TypeSettings//ReflexGrowth//SubReflex") ?? settingsElement.SelectSingleNode("//Test//Data//RecordedData//Settings//TypeSettings//ReflexFixedIntensity//SubReflex");
            // The ReflexGrowth settings take priority over ReflexFixedIntensity. Only PureTone,
            // ShortsTone, LongPureTone and ChirpTone are accepted, matched exactly; ChirpTone is
            // then stored as LongPureTone. Any other text keeps NonlinearTone, and when several
            // Stimulus children are present, the last accepted one wins.
            if (null != xmlGrowthReflex) { for (var i = 0; i < xmlGrowthReflex.ChildNodes.Count; i++) { switch (xmlGrowthReflex.ChildNodes[i].Name) { case "Stimulus": var stimuli = xmlGrowthReflex.ChildNodes[i].InnerText; if (nameof(StimulusType.PureTone) == stimuli || StimulusType.ShortsTone.ToString() == stimuli || StimulusType.LongPureTone.ToString() == stimuli || StimulusType.ChirpTone.ToString() == stimuli) { stimulusType = (StimulusType)Enum.Parse(typeof(StimulusType), stimuli); if (StimulusType.ChirpTone == stimulusType) { stimulusType = StimulusType.LongPureTone; } } break; } } }


            foreach (var subReflex in reflexMeasurement.SubReflexList)
            {
                var reflex = new Reflex
                {
                    EarSide = earSide,
                    Frequency = reflexMeasurement.StimulusFrequency,
                    IsReversed = isReflexReversed,
                };

                if (StimulusType.NonlinearTone != stimulusType)
                {
                    // Frequency is cleared for every stimulus type except NonlinearTone.
                    reflex.Frequency = 0;
                }

                reflex.StimulusType = stimulusType;

                switch (reflexMeasurement.OutputType)
                {
                    case easyTympConnector.Measurements.Reflex.OutputTypes.Contra:
                        reflex.Mode = ReflexMode.Contralateral;
                        break;

                    case easyTympConnector.Measurements.Reflex.OutputTypes.Ipsi:
                        reflex.Mode = ReflexMode.Ipsilateral;
                        break;

                    // Any other output type leaves Mode at its default.
                    default:
                        break;
                }

                // Sensitivity of the system
                reflex.Sensitivity = reflexMeasurement.Sensitivity;
                // The on/off durations are copied only when the on time is positive; otherwise
                // both keep their defaults.
                if (0 < reflexMeasurement.OnTimeInMilliseconds)
                {
                    reflex.OnDuration = reflexMeasurement.OnTimeInMilliseconds;
                    reflex.OffDuration = reflexMeasurement.OffTimeInMilliseconds;
                }

                reflex.Level = subReflex.Level;
                // Impedance is scaled by 100 and then rounded, so 0.012345 becomes 1.2345.
                yList?.AddRange(subReflex.ImpedanceList.ConvertAll(i => i * 100));

                for (var i = 0; i < yList?.Count; i++)
                {
                    yList[i] = Math.Round(yList[i], 4);
                }

                xList?.AddRange(subReflex.TimeList.Select(time => (double)time));
                reflex.YAxisData = yList?.ToArray();
                reflex.XAxisData = xList?.ToArray();

                // This should never happen
                if (yList?.Count < 85)
                {
                    MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "Incomplete Reflex Measurement y points < 85");
                    reflex.Status = null;
                }
                else
                {
                    if (showPassFail)
                    {
                        reflex.Status = subReflex.ReflexDetected ? MeasurementStatus.Pass : MeasurementStatus.Refer;
                    }
                }

                if (null != yList)
                {
                    // NumberOfPoints is set only when a y list was supplied, and the list is
                    // cleared only after ToArray has copied it.
                    reflex.NumberOfPoints = yList.Count;
                    yList?.Clear();
                }

                xList?.Clear();

                reflexList.Add(reflex);
            }
        }


        /// <summary>
        /// Adds one ReflexDecay record for each sub-reflex. Unlike Reflex, this method dereferences
        /// yList and xList directly, so both must be non-null, and the status does not depend on
        /// how many points there are. The stimulus type is always NonlinearTone and the stimulus
        /// frequency is kept.
        /// </summary>
        internal static void ReflexDecay(IEasyTympMeasurement measurement, List<double> yList, List<double> xList, ICollection<ReflexDecay> reflexDecayList, EarSide earSide, bool isReflexReversed, bool showPassFail)
        {
            var reflexDecayMeasurement = (easyTympConnector.Measurements.ReflexDecay)measurement;

            foreach (var subReflex in reflexDecayMeasurement.SubReflexList)
            {
                var reflexDecay = new ReflexDecay
                {
                    EarSide = earSide,
                    Frequency = reflexDecayMeasurement.StimulusFrequency,
                    Pressure = reflexDecayMeasurement.TestPressure,
                    IsReversed = isReflexReversed,
                    StimulusType = StimulusType.NonlinearTone,
                };

                switch (reflexDecayMeasurement.OutputType)
                {
                    case easyTympConnector.Measurements.ReflexDecay.OutputTypes.Contra:
                        reflexDecay.Mode = ReflexMode.Contralateral;
                        break;

                    case easyTympConnector.Measurements.ReflexDecay.OutputTypes.Ipsi:
                        reflexDecay.Mode = ReflexMode.Ipsilateral;
                        break;

                    // Any other output type leaves Mode at its default.
                    default:
                        break;
                }

                if (showPassFail)
                {
                    reflexDecay.Status = subReflex.ReflexDetected ? MeasurementStatus.Pass : MeasurementStatus.Refer;
                }

                reflexDecay.Level = subReflex.Level;
                // Impedance is scaled by 100 here too, but it is not rounded.
                yList.AddRange(subReflex.ImpedanceList.ConvertAll(i => i * 100));
                xList.AddRange(subReflex.TimeList.Select(time => (double)time));

                // Decay values inside the closed range from -300 to 300 are kept, so 300 is stored
                // as it is, while 300.5 or -301 become double.MaxValue.
                if (-300 <= subReflex.Decay && 300 >= subReflex.Decay)
                {
                    reflexDecay.Decay = subReflex.Decay;
                }
                else
                {
                    reflexDecay.Decay = double.MaxValue;
                }

                reflexDecay.YAxisData = yList.ToArray();
                reflexDecay.XAxisData = xList.ToArray();
                reflexDecay.NumberOfPoints = yList.Count;
                yList.Clear();
                xList.Clear();

                reflexDecayList.Add(reflexDecay);
            }
        }


        /// <summary>
        /// Adds one Tympanogram record to tympanometryList. When settingsElement is null or has no
        /// Tympanometry settings node, the method returns before touching any list, so nothing is
        /// added and xList and yList stay as they were. Otherwise both lists must be non-null.
        /// </summary>
        internal static void Tympanogram(XmlNode settingsElement, easyTympConnector.Measurements.Tympanogram deviceTympanogram, List<double> yList, List<double> xList, ICollection<Common.TestData.Impedance.Measurements.Tympanogram> tympanometryList, EarSide earSide, bool showPassFail, int pumpSpeed, bool? showUncompensated = null)
        {
            var tymp = new Common.TestData.Impedance.Measurements.Tympanogram(){PumpSpeed = pumpSpeed, ShowUncompensated = showUncompensated };

            var XmlTimpNorm = settingsElement?.SelectSingleNode("//Test//Data//RecordedData//Settings//TypeSettings//Tympanometry");
            // When the settings have no visibility node, the box counts as visible.
            bool visible = true;

            if (null == XmlTimpNorm)
            {
                return;
            }

            tymp.NormativeBox = new NormativeBox();

            // NormativeBoxVisible is writen, but has no function in the audiometer
            for (int i = 0; i < XmlTimpNorm.ChildNodes.Count; i++)
            {
                switch (XmlTimpNorm.ChildNodes[i].Name)
                {
                    // The element name is matched with this exact spelling. Convert.ToBoolean
                    // accepts only "True" or "False", ignoring case, and throws FormatException
                    // for any other text.
                    case "NormativeBoxVisable":
                        visible = Convert.ToBoolean(XmlTimpNorm.ChildNodes[i].InnerText);
                        break;
                    case "NormativeBoxMinPressure":
                        if (!int.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, out int minPressure))
                        {
                            MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMinPressure invalid value (parsing issue)");
                            // The continue skips the assignment, so a value that fails to parse
                            // leaves this box field at its default.
                            continue;
                        }

                        tymp.NormativeBox.MinPressure = minPressure;
                        break;
                    case "NormativeBoxMaxPressure":
                        if (!int.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, out int maxPressure))
                        {
                            MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMaxPressure invalid value (parsing issue)");
                            continue;
                        }

                        tymp.NormativeBox.MaxPressure = maxPressure;
                        break;
                    case "NormativeBoxMinVolume":
                        if (!double.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double minVolume))
                        {
                            MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMinVolume invalid value (parsing issue)");
                            continue;
                        }

                        tymp.NormativeBox.MinVolume = minVolume;
                        break;
                    case "NormativeBoxMaxVolume":
                        if (!double.TryParse(XmlTimpNorm.ChildNodes[i].InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double maxVolume))
                        {
                            MessageLogger.Log(LogLevel.Error, typeof(ConverterHelper), "NormativeBoxMaxVolume invalid value (parsing issue)");
                            continue;
                        }

                        tymp.NormativeBox.MaxVolume = maxVolume;
                        break;
                }
            }

            tymp.ChannelVolume = deviceTympanogram.EarVolume;
            tymp.Compliance = deviceTympanogram.PeakCompliance;
            tymp.EarSide = earSide;
            tymp.Frequency = deviceTympanogram.ProbeFrequency;
            tymp.Gradient = deviceTympanogram.PressureGradient;
            tymp.Pressure = deviceTympanogram.PeakPressure;

            // The status is set first from the device's pass flag, and the checks below can then
            // clear it again.
            if (showPassFail)
            {
                tymp.Status = deviceTympanogram.PassFail ? MeasurementStatus.Pass : MeasurementStatus.Refer;
            }

            // An invisible box is replaced by a fresh NormativeBox and clears the status, even
            // when showPassFail is set.
            if (!visible)
            {
                tymp.NormativeBox = new NormativeBox();
                tymp.Status = null;
            }
            else
            {
                // A PeakCompliance of double.MaxValue means there is no peak value, so the status
                // is cleared.
                if (deviceTympanogram.PeakCompliance.Equals(double.MaxValue))
                    tymp.Status = null;
            }


            // Impedance (Compliance) compensation with channel volume
            if (ThousandHertz == deviceTympanogram.ProbeFrequency)
            {
                // LINQ Max throws on an empty impedance list.
                double max = deviceTympanogram.ImpedanceList.Max();
                double eq;
                if (!deviceTympanogram.PeakCompliance.Equals(double.MaxValue))
                {
                    // With a valid peak, the curve maximum is moved to PeakCompliance, in the same
                    // way as in Etf1.
                    eq = max - deviceTympanogram.PeakCompliance;
                }
                else
                {
                    // This expression works out to the minimum, so the curve's lowest point
                    // becomes 0: with a minimum of 0.4 and a maximum of 1.9, eq is 0.4, so 0.4
                    // becomes 0 and 1.9 becomes 1.5.
                    eq = max - (max - deviceTympanogram.ImpedanceList.Min());
                }

                yList.AddRange(deviceTympanogram.ImpedanceList.ConvertAll(d => d - eq));
            }
            else
            {
                // At any other frequency this tympanogram's own ear volume is subtracted from
                // every point.
                yList.AddRange(deviceTympanogram.ImpedanceList.ConvertAll(d => d - tymp.ChannelVolume));
            }

            for (int i = 0; i < yList.Count; i++)
            {
                yList[i] = Math.Round(yList[i], 4);
            }

            xList.AddRange(deviceTympanogram.PressureList.ConvertAll(d => d - tymp.ChannelVolume));

            tymp.XAxisData = xList.ToArray();
            tymp.YAxisData = yList.ToArray();
            // NumberOfPoints counts the pressure points, and the two lists are cleared only after
            // both arrays have been copied.
            tymp.NumberOfPoints = xList.Count;
            xList.Clear();
            yList.Clear();


            tympanometryList.Add(tymp);
        }
    }
}
