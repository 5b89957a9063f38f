/*
 * Builds one test record step by step. CreateNewTestData must run first; it asks TestDataFactory
 * for an empty record of the kind T names. Each Add method then fetches the concrete measurements
 * object through TestData.Get, stores a copy of the given array without null entries, and
 * recomputes Name through the name function. Until CreateNewTestData runs, or when the record
 * holds another measurement kind, every Add call only logs a warning. Every method returns the
 * builder so calls can be chained, and each Add replaces its list rather than appending to it.
 */
using System;
using System.Linq;
using DRATELIO.SybeNo.Interface;
using Enumerable = System.Linq.Enumerable;
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Impedance.Measurements;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.XML.Structure;
using DRATELIO.Data.TestDataLib.Audiometry;
using DRATELIO.Data.TestDataLib.Oae;

namespace DRATELIO.Data.TestDataLib.Class
{
    /// <summary>
    /// T selects the measurement kind; TestDataFactory recognises only the three measurement
    /// interfaces and returns a record with no specific kind for anything else.
    /// </summary>
    public class TestDataBuilder<T> where T : IMeasurements
    {
        #region fields

        /// <summary>
        /// Called after every successful Add with the current record, so Name follows the lists
        /// filled so far; when this is null, Name is set to null each time.
        /// </summary>
        private readonly Func<ITestData, string> m_nameFunc;

        #endregion
        
        #region constructor

        /// <summary>
        /// Both arguments may be null; with no logger, the warnings of the Add methods are dropped.
        /// </summary>
        public TestDataBuilder(Func<ITestData, string> nameFunc, ILogger logger = null)
        {
            m_nameFunc = nameFunc;
            Logger = logger;
        }

        #endregion
        
        #region public properties

        private ILogger Logger { get; }

        public ITestData TestData { get; private set; }

        #endregion
        
        #region public functions

        /// <summary>
        /// Replaces any record built so far; the default argument is DateTime.MinValue, which
        /// becomes the measurements' CreateDate.
        /// </summary>
        public TestDataBuilder<T> CreateNewTestData(DateTime createDate = new DateTime())
        {
            TestData = TestDataFactory.GetNew<T>(createDate);

            return this;
        }

        /// <summary>
        /// Unlike the Add methods for lists, this does not recompute Name.
        /// </summary>
        public TestDataBuilder<T> AddDeviceInformation(DeviceInformation deviceInformation)
        {
            if (deviceInformation != null && TestData != null)
            {
                TestData.DeviceInformation = deviceInformation;
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddDeviceInformation -> deviceInformation or TestData is Null");
            }

            return this;
        }
        
        public TestDataBuilder<T> AddETF1Items(ETF1[] etf1Items)
        {
            // The pattern needs the concrete ImpedanceMeasurements class, because the interface
            // exposes only read-only sequences; any other result of Get, null included, falls
            // through to the warning.
            if (etf1Items != null &&
                TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements impedanceMeasurements)
            {
                // Example: [a, null, b] is stored as [a, b]; an empty array is stored as an empty
                // list, so it clears earlier items.
                impedanceMeasurements.ETF1List =
                    Enumerable.ToArray(Enumerable.Where(etf1Items, etf1 => etf1 != null));
                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddETF1Items -> etf1Items or TestData is Null");
            }

            return this;
        }
        
        public TestDataBuilder<T> AddETF2Items(ETF2[] etf2Items)
        {
            if (etf2Items != null &&
                TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements impedanceMeasurements)
            {
                impedanceMeasurements.ETF2List =
                    Enumerable.ToArray(Enumerable.Where(etf2Items, etf2 => etf2 != null));
                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddETF2Items -> etf2Items or TestData is Null");
            }

            return this;
        }

        public TestDataBuilder<T> AddReflexDecayItems(ReflexDecay[] reflexDecay)
        {
            if (reflexDecay != null &&
                TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements impedanceMeasurements)
            {
                impedanceMeasurements.ReflexDecayList =
                    Enumerable.ToArray(Enumerable.Where(reflexDecay, decay => decay != null));
                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddReflexDecayItems -> reflexDecay or TestData is Null");
            }

            return this;
        }

        public TestDataBuilder<T> AddReflexItems(Reflex[] reflexItems)
        {
            if (reflexItems != null &&
                TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements impedanceMeasurements)
            {
                impedanceMeasurements.ReflexList =
                    Enumerable.ToArray(Enumerable.Where(reflexItems, reflex => reflex != null));
                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddReflexItems -> reflexItems or TestData is Null");
            }

            return this;
        }

        public TestDataBuilder<T> AddTympanogramItems(Tympanogram[] tympanogramItems)
        {
            if (tympanogramItems != null &&
                TestData?.Get<IImpedanceMeasurements>() is ImpedanceMeasurements impedanceMeasurements)
            {
                // An empty array returns at once, leaving the earlier list, Name and log as they
                // were, unlike the ETF and reflex methods, which store the empty result.
                if (tympanogramItems.Length == 0)
                    return this;
                
                impedanceMeasurements.TympanogramList =
                    Enumerable.ToArray(Enumerable.Where(tympanogramItems, tymp => tymp != null));

                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddTympanogramItems -> tympanogramItems or TestData is Null");
            }

            return this;
        }

        public TestDataBuilder<T> AddToneAudiometryItems(Tone[] toneAudiometryItems)
        {
            if (toneAudiometryItems != null &&
                TestData?.Get<IAudiometryMeasurements>() is AudiometryMeasurements audiometricMeasurements)
            {
                // An empty array is stored as the caller's own instance, while a non-empty one is
                // copied without nulls; either way the earlier list is replaced.
                audiometricMeasurements.ToneAudiometryList = toneAudiometryItems.Length == 0
                    ? toneAudiometryItems
                    : Enumerable.ToArray(Enumerable.Where(toneAudiometryItems, tone => tone != null));

                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddToneAudiometryItems -> toneAudiometryItems or TestData is Null");
            }

            return this;
        }

        public TestDataBuilder<T> AddOaeItems(OtoacousticEmission[] oaeItems)
        {
            if (oaeItems != null &&
                TestData?.Get<IOaeMeasurements>() is OaeMeasurements oaeMeasurements)
            {
                // As with tympanograms, an empty array leaves the earlier list and Name unchanged
                // and logs nothing.
                if (oaeItems.Length == 0)
                    return this;
                
                oaeMeasurements.OtoacousticEmissionList =
                    Enumerable.ToArray(Enumerable.Where(oaeItems, oae => oae != null));

                TestData.Name = m_nameFunc?.Invoke(TestData);
            }
            else
            {
                Logger?.LogWarning(GetType(), $"AddOaeItems -> oaeItems or TestData is Null");
            }

            return this;
        }

        #endregion
    }
}
