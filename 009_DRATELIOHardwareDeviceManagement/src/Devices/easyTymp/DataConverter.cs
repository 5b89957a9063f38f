/*
 * Turns a patient's combined sessions, as recorded on the tympanometer, into one impedance
 * test-data record per combined session. ConvertSessionsToTestData walks the combined sessions,
 * then their sessions, then their tests. It passes each measurement through ConvertMeasurements to
 * the matching ConverterHelper routine, which appends results to lists shared across the whole
 * run. When a combined session ends, the Add methods move those lists into the builder and clear
 * them, so each record starts empty. Reflexes get a common level range and are cut down to one
 * ipsilateral reflex per ear, mode and frequency. The pump speed comes from keywords in each
 * session's protocol name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.easyTympConnector;
using DRATELIO.Hardware.easyTympConnector.Interfaces;
using DRATELIO.Hardware.easyTympConnector.RootObjects;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using Reflex = DRATELIO.Common.TestData.Impedance.Measurements.Reflex;
using Session = DRATELIO.Hardware.easyTympConnector.RootObjects.Session;
using Test = DRATELIO.Hardware.easyTympConnector.RootObjects.Test;

namespace DRATELIO.Hardware.DeviceManagement.Devices.easyTymp
{
    /// <summary>
    /// Holds only static members with no fields, so calls share no state beyond the collections
    /// that ConvertSessionsToTestData passes in.
    /// </summary>
    internal class DataConverter
    {
        /// <summary>
        /// Gets the default pump speed.
        /// </summary>
        /// <value>The default pump speed.</value>
        public static int DefaultPumpSpeed => 600;

        /// <summary>
        ///     Adds the etf1.
        /// </summary>
        /// <param name="etf1List">The etf1 list.</param>
        /// <param name="builder">The builder.</param>
        private static void AddEtf1(List<ETF1> etf1List, TestDataBuilder<IImpedanceMeasurements> builder)
        {
            if (etf1List != null && etf1List.Any())
            {
                builder.AddETF1Items(etf1List.ToArray());
                // The same list instance is reused for every combined session, so clearing it here
                // keeps these items out of the next record. AddEtf2, AddReflexDecay, AddReflexes
                // and AddTympanograms follow the same rule.
                etf1List.Clear();
            }
        }

        /// <summary>
        ///     Adds the etf2.
        /// </summary>
        /// <param name="etf2List">The etf2 list.</param>
        /// <param name="builder">The builder.</param>
        private static void AddEtf2(List<ETF2> etf2List, TestDataBuilder<IImpedanceMeasurements> builder)
        {
            if (etf2List != null && etf2List.Any())
            {
                builder.AddETF2Items(etf2List.ToArray());
                etf2List.Clear();
            }
        }

        /// <summary>
        ///     Adds the reflex decay.
        /// </summary>
        /// <param name="reflexDecayList">The reflex decay list.</param>
        /// <param name="builder">The builder.</param>
        private static void AddReflexDecay(List<ReflexDecay> reflexDecayList,
            TestDataBuilder<IImpedanceMeasurements> builder)
        {
            if (reflexDecayList != null && reflexDecayList.Any())
            {
                builder.AddReflexDecayItems(reflexDecayList.ToArray());
                reflexDecayList.Clear();
            }
        }

        /// <summary>
        ///     Adds the reflexes.
        /// </summary>
        /// <param name="reflexList">The reflex list.</param>
        /// <param name="builder">The builder.</param>
        private static void AddReflexes(List<Reflex> reflexList, TestDataBuilder<IImpedanceMeasurements> builder)
        {
            if (reflexList != null && reflexList.Any())
            {
                // get the lowest and highest level value out of the list
                Reflex maxLevelReflex = reflexList.MaxBy(r => r.Level);
                // sorting for lowest value in list
                Reflex minLevleReflex = reflexList.OrderBy(werte => werte.Level).FirstOrDefault();

                // Every reflex in the group gets the same StartLevel and EndLevel, taken from the
                // lowest and highest Level across both ears and modes. For example, levels 85, 95
                // and 105 give StartLevel 85 and EndLevel 105 on all three.
                foreach (Reflex reflex in reflexList)
                {
                    if (reflex == null) continue;


                    if (minLevleReflex != null)
                    {
                        // add the lowest value to startlevel
                        reflex.StartLevel = minLevleReflex.Level;
                    }

                    // add the highest value to endlevel
                    reflex.EndLevel = maxLevelReflex.Level;
                }

                // Levels are set before filtering, so the reflexes that are kept still carry the
                // range of the whole group, including reflexes that are dropped.
                List<Reflex> filterdRefelxList = FilterOnlyDisplayedReflexes(reflexList);

                builder.AddReflexItems(filterdRefelxList.ToArray());
                reflexList.Clear();
            }
        }

        /// <summary>
        ///     Adds the tympanograms.
        /// </summary>
        /// <param name="tympanometryList">The tympanometry list.</param>
        /// <param name="builder">The builder.</param>
        private static void AddTympanograms(List<Tympanogram> tympanometryList,
            TestDataBuilder<IImpedanceMeasurements> builder)
        {
            if (tympanometryList != null && tympanometryList.Any())
            {
                builder.AddTympanogramItems(tympanometryList.ToArray());
                tympanometryList.Clear();
            }
        }

        /// <summary>
        /// Dispatches one measurement by its exact runtime type, so subclasses match no branch, to
        /// the ConverterHelper routine that appends to the matching collection. Only one type can
        /// match, so at most one branch runs even though the checks are separate ifs.
        /// </summary>
        private static void ConvertMeasurements(IEasyTympMeasurement measurement, ICollection<Hardware.easyTympConnector.Measurements.Tympanogram> etf1Cache,
            XmlNode settingsElement, List<double> yList, List<double> xList,
            ICollection<Tympanogram> tympanometryList, EarSide currentEar, ICollection<Reflex> reflexList,
            ICollection<ReflexDecay> reflexDecayList, ICollection<ETF2> etf2List, bool isReflexReversed,
            bool showPassFail, int pumpSpeed, bool? showTympanometryUncompensated)
        {
            if (measurement == null) return;

            if (measurement.GetType() == typeof(Hardware.easyTympConnector.Measurements.Tympanogram))
            {
                var tympanogram = (Hardware.easyTympConnector.Measurements.Tympanogram) measurement;
                // Tympanogram types other than EtfNonPerforated and Normal fall through the switch
                // and produce nothing.
                switch (tympanogram.TympanometryType)
                {
                    case Hardware.easyTympConnector.Measurements.Tympanogram.TympType.EtfNonPerforated:
                        // Non-perforated ETF tympanograms are only collected here, because ETF1 is
                        // built from all of a test's cached tympanograms together once its
                        // measurements are done. With a null cache they are dropped.
                        etf1Cache?.Add(tympanogram);
                        break;
                    case Hardware.easyTympConnector.Measurements.Tympanogram.TympType.Normal:
                        ConverterHelper.Tympanogram(settingsElement, tympanogram, yList, xList, tympanometryList,
                            currentEar, showPassFail, pumpSpeed, showTympanometryUncompensated);
                        break;
                }
            }

            if (typeof(Hardware.easyTympConnector.Measurements.Reflex) == measurement.GetType())
            {
                ConverterHelper.Reflex(measurement, settingsElement, yList, xList, reflexList, currentEar,
                    isReflexReversed, showPassFail);
            }

            if (typeof(Hardware.easyTympConnector.Measurements.ReflexDecay) == measurement.GetType()) // result is an Reflex Decay
            {
                ConverterHelper.ReflexDecay(measurement, yList, xList, reflexDecayList, currentEar, isReflexReversed,
                    showPassFail);
            }

            if (typeof(Hardware.easyTympConnector.Measurements.EtfPerforated) == measurement.GetType()) // result is an Etf-Perforated
                
            {
                ConverterHelper.Etf2(measurement, xList, yList, etf2List, currentEar);
            }
        }

        /// <summary>
        /// Runs lazily and yields one record per combined session; nothing is converted until the
        /// result is enumerated. A null patient, device information or session collection yields
        /// nothing.
        /// </summary>
        internal static IEnumerable<ITestData> ConvertSessionsToTestData(Patient iaPatient,
            DeviceInformation deviceInformation, bool isReflexReversed, bool showPassFail, bool? showTympanometryUncompensated)
        {
            if (iaPatient == null || deviceInformation == null) yield break;
            if (iaPatient.CombinedSessions == null) yield break;

            // Index of the current test within its session, used to pick that test's settings node
            // from the setup XML by position.
            var nodeCount = 0;

            // Prepare collections and initialize variables which are going to be used repeatedly
            List<Tympanogram> tympanometryList = new List<Tympanogram>();
            // These lists live for the whole call and are shared by every session. They are
            // emptied only by the Add calls at the end of each combined session, so all sessions
            // of one combined session add to the same record.
            List<ETF1> etf1List = new List<ETF1>();
            List<ETF2> etf2List = new List<ETF2>();
            List<Reflex> reflexList = new List<Reflex>();
            List<ReflexDecay> reflexDecayList = new List<ReflexDecay>();
            List<double> xList = new List<double>();
            List<double> yList = new List<double>();

            // Holds the non-perforated ETF tympanograms of a single test and is emptied after
            // every test.
            var etf1Cache = new List<Hardware.easyTympConnector.Measurements.Tympanogram>();

            // One builder serves the whole run; CreateNewTestData starts each new record before
            // device information and measurements are added.
            var builder = new TestDataBuilder<IImpedanceMeasurements>(t => t.GetName(), MessageLogger.Instance);

            // DefaultIfEmpty makes an empty CombinedSessions collection still run the loop once
            // with a null item. That yields a single record dated now that holds only device
            // information. The explicit cast throws if an element is not a CombinedSession.
            foreach (
                CombinedSession item in
                iaPatient.CombinedSessions.Select(s => (CombinedSession) s)
                    .DefaultIfEmpty())
            {
                builder.CreateNewTestData(item?.CreateDate ?? DateTime.Now);
                builder.AddDeviceInformation(deviceInformation);
                // Iterate through items in array and convert node
                foreach (Session session in item?.Sessions ?? Enumerable.Empty<Session>())
                {
                    // Ear side and pump speed are worked out once per session and apply to every
                    // test in it.
                    EarSide currentEar = GetCurrentEarSide(session);
                    
                    ConverterHelper.GetProtocolName(session, out string protocolName);
                    int pumpSpeed = GetPumpSpeed(protocolName);

                    var elem = session.Setup;
                    // nodelist pairs with session.Tests by position through nodeCount.
                    XmlNodeList nodelist = elem.SelectIaNodes("//Test");

                    foreach (Test test in session.Tests)
                    {
                        // If no settings node can be prepared, the whole test and its measurements
                        // are skipped. nodeCount is still advanced, so the next test is paired
                        // with its own node index.
                        if (!ConverterHelper.PrepareSettingsNode(nodelist, nodeCount, out XmlElement settingsElement))
                        {
                            nodeCount++;
                            continue;
                        }

                        foreach (IEasyTympMeasurement measurement in test.Measurements)
                        {
                            ConvertMeasurements(measurement, etf1Cache, settingsElement, yList, xList,
                                tympanometryList, currentEar, reflexList, reflexDecayList, etf2List,
                                isReflexReversed, showPassFail, pumpSpeed, showTympanometryUncompensated);
                        }

                        // ETF1 is built only after all of the test's measurements have been seen,
                        // using this test's settings node and the session's pump speed.
                        if (etf1Cache.Count != 0)
                        {
                            ConverterHelper.Etf1(settingsElement, etf1Cache.ToArray(), etf1List, currentEar, pumpSpeed);
                        }
                        // The cache is cleared even when it is empty, so cached tympanograms never
                        // carry over into another test.
                        etf1Cache.Clear();

                        nodeCount++;
                        settingsElement = null;
                    }
                    // The index restarts for each session because every session has its own setup
                    // node list.
                    nodeCount = 0;
                }

                // The Add calls run in this order and each one also clears its list. Empty lists
                // add nothing, so the record holds only the kinds of measurement that were
                // actually found.
                AddTympanograms(tympanometryList, builder);
                AddReflexes(reflexList, builder);
                AddEtf1(etf1List, builder);
                AddEtf2(etf2List, builder);
                AddReflexDecay(reflexDecayList, builder);

                yield return builder.GetTestData();
            }
        }

        /// <summary>
        /// Gets the pump speed.
        /// </summary>
        /// <param name="protocolName">Name of the protocol.</param>
        /// <returns>System.Int32.</returns>
        private static int GetPumpSpeed(string protocolName)
        {
            // Contains is case-sensitive and the checks run in order. "very slow" must come before
            // "slow", which it also contains. Examples: "very slow" gives 50, "Slow" falls through
            // to 600, and "medium fast" gives 250 because "medium" is tested first.
            if(string.IsNullOrWhiteSpace(protocolName)) return DefaultPumpSpeed;

            if (protocolName.Contains("very slow"))
            {
                return 50;
            }
            if (protocolName.Contains("slow"))
            {
                return 150;
            }
            if (protocolName.Contains("medium"))
            {
                return 250;
            }
            if (protocolName.Contains("fast"))
            {
                return 400;
            }
           
            return DefaultPumpSpeed;
        }

        /// <summary>
        /// Keeps at most one ipsilateral reflex for each of 16 combinations (right or left ear,
        /// ascending or descending, 500, 1000, 2000 or 4000 Hz) and keeps all non-ipsilateral
        /// reflexes unchanged. Ipsilateral reflexes at any other frequency are dropped.
        /// </summary>
        private static List<Reflex> FilterOnlyDisplayedReflexes(List<Reflex> reflexList)
        {
            List<Reflex> ret = new List<Reflex>();

            Reflex[] ipsilateralReflexes = reflexList?.Where(r => r.StimulusType == StimulusType.Ipsilateral).ToArray();

            // The result order is fixed: right ascending, left ascending, right descending, left
            // descending, each from 500 to 4000 Hz, followed by the contralateral reflexes.
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Ascending, 500));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Ascending, 1000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Ascending, 2000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Ascending, 4000));

            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Ascending, 500));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Ascending, 1000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Ascending, 2000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Ascending, 4000));

            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Descending, 500));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Descending, 1000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Descending, 2000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Right, ReflexMode.Descending, 4000));

            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Descending, 500));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Descending, 1000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Descending, 2000));
            ret.Add(GetDisplayedReflex(ipsilateralReflexes, EarSide.Left, ReflexMode.Descending, 4000));

            IEnumerable<Reflex> contraReflexes = reflexList?.Where(r => r.StimulusType != StimulusType.Ipsilateral);
            if (contraReflexes != null)
            {
                ret.AddRange(contraReflexes);
            }

            // GetDisplayedReflex returns null for combinations with no match, and those
            // placeholders are removed here.
            ret.RemoveAll(p => p == null);

            return ret;
        }

        private static EarSide GetCurrentEarSide(Session session)
        {
            // A null session maps to NotDefined, while any unrecognised device side maps to
            // BothEars.
            if (session == null) return EarSide.NotDefined;
            
            switch (session.Side)
            {
                case Hardware.easyTympConnector.Data.EarSide.Both:
                    return EarSide.BothEars;
                case Hardware.easyTympConnector.Data.EarSide.Left:
                    return EarSide.Left;
                case Hardware.easyTympConnector.Data.EarSide.Right:
                    return EarSide.Right;
                default:
                    return EarSide.BothEars;
            }
        }

        /// <summary>
        /// Narrows the list by frequency and mode, then by ear side. It prefers the first reflex
        /// marked Present and otherwise takes the one with the highest Level. For example, with
        /// right-ear 1000 Hz ascending reflexes at 90 and 100 and neither present, the 100 one is
        /// returned; if the 90 one were Present, it would be returned instead.
        /// </summary>
        private static Reflex GetDisplayedReflex(IEnumerable<Reflex> reflexList, EarSide easide, ReflexMode mode,
            int frequency)
        {
            IEnumerable<Reflex> curReflexList =
                reflexList.Where(r => r.Frequency.Equals(frequency));
            curReflexList = curReflexList.Where(r => r.Mode == mode);

            // Returns early when nothing matches frequency and mode; the ear-side check below
            // handles the remaining empty case.
            if (!curReflexList.Any()) return null;

            curReflexList = curReflexList.Where(r => r.EarSide == easide);

            // Materialises the filter once so the count check and the later searches do not re-run
            // the query chain.
            Reflex[] csl = curReflexList as Reflex[] ?? curReflexList.ToArray();
            if (csl.Count() != 0)
            {
                Reflex maxReflex = csl.FirstOrDefault(r => r.Status == MeasurementStatus.Present);
                if (maxReflex == null)
                    maxReflex = csl.MaxBy(r => r.Level);
                return maxReflex;
            }
            return null;
        }

    }
}
