/*
 * Holds the converters built from the latest device session and, when enumerated, turns them into
 * audiometry test records, one per test type, with the active type last. Callers push state
 * through the Update overloads. Each converter takes the device information and settings stored at
 * the moment a session update builds it, while pure-tone averages and Freiburger SRTs are passed
 * in when records are built. GetTestData compares each type's current point count with the count
 * it last delivered, so an emptied session is either ignored or answered with one emptied record.
 * A settings update makes the next delivery cover every type; after that, only the preferred type
 * is rebuilt, plus Freiburger after new SRTs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using Dratelio.Paris.InterfaceTypes;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    /// <summary>
    ///     Provides all data for different audiometries which can be imported to NOAH.
    /// </summary>
    internal class TestDataProvider
    {
        /// <summary>
        /// Pure-tone averages passed to the tone and Langenbeck converters. Being readonly, the
        /// field always refers to the object it was initialized with; the PureToneAverageModel
        /// update resets and refills that object rather than replacing it.
        /// </summary>
        private readonly PureToneAverages m_pureToneAverages = PureToneAverages.Null;

        /// <summary>
        /// Freiburger SRT results for the Freiburger record; starts empty and is replaced by a
        /// deferred query on each FreiburgerSrtModel update.
        /// </summary>
        private IEnumerable<FreiburgerSrt> m_freiburgerSrts = Enumerable.Empty<FreiburgerSrt>();
        /// <summary>
        /// Converters for the nine test types, all replaced together by each session update; until
        /// the first one, every converter is null and GetTestData yields nothing.
        /// </summary>
        private ToneDataConverter m_toneDataConverter;
        private SpeechDataConverter m_speechDataConverter;
        private FreiburgerDataConverter m_freiburgerDataConverter;
        private QuickSinDataConverter m_quickSinDataConverter;
        private SisiDataConverter m_sisiDataConverter;
        private AblbDataConverter m_ablbDataConverter;
        private MlbDataConverter m_mlbDataConverter;
        private ToneDecayDataConverter m_toneDecayDataConverter;
        private LangenbeckDataConverter m_langenbeckDataConverter;
        /// <summary>
        /// Settings and device information handed to converters when a session update constructs
        /// them; only the settings are also pushed into converters that already exist.
        /// </summary>
        private Dratelio.Paris.ISettings m_settings;
        private Dratelio.Paris.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        /// <summary>
        /// Point count of each type at its last build in GetTestData, compared against the current
        /// session to detect an emptied one; set only when that type's record is built and zeroed
        /// when an emptied case is handled.
        /// </summary>
        private int m_lastToneAudiometryPointCount;
        private int m_lastSpeechAudiometryPointCount;
        private int m_lastFreiburgerAudiometryPointCount;
        private int m_lastQuickSinAudiometryPointCount;
        private int m_lastSisiAudiometryPointCount;
        private int m_lastAblbAudiometryPointCount;
        private int m_lastMlbAudiometryPointCount;
        private int m_lastToneDecayAudiometryPointCount;
        private int m_lastLangenbeckAudiometryPointCount;
        /// <summary>
        /// True from construction and after every settings update, so the next GetTestData
        /// enumeration builds all nine types; cleared only when an enumeration runs to its end.
        /// </summary>
        private bool m_provideAllAudiometries = true;
        /// <summary>
        /// Set by a Freiburger SRT update so the next delivery rebuilds the Freiburger record even
        /// when another type is preferred; cleared once that record is built.
        /// </summary>
        private bool m_provideFreiburgerAudiometry;
        /// <summary>
        /// Whether the latest session reported itself empty; GetTestData checks this before
        /// anything else.
        /// </summary>
        private bool m_emptySession;
        /// <summary>
        /// Per-type flags set by the session update when the new converter reports zero audiometry
        /// points.
        /// </summary>
        private bool m_emptyToneAudiometry;
        private bool m_emptySpeechAudiometry;
        private bool m_emptyFreiburgerAudiometry;
        private bool m_emptyQuickSinAudiometry;
        private bool m_emptySisiAudiometry;
        private bool m_emptyAblbAudiometry;
        private bool m_emptyMlbAudiometry;
        private bool m_emptyToneDecayAudiometry;
        private bool m_emptyLangenbeckAudiometry;

        /// <summary>
        /// Stored for converters built by later session updates; existing converters are not given
        /// it, so a change takes effect only with the next session. Null throws
        /// ArgumentNullException.
        /// </summary>
        public void Update(Dratelio.Paris.InterfaceTypes.DeviceInformationModel deviceInformationModel) => m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();

        /// <summary>
        /// Stores the settings, pushes them into whichever converters already exist and requests a
        /// full delivery on the next GetTestData. The null-conditional calls let this run before
        /// any session; the QuickSin converter is left out because it is built without settings.
        /// </summary>
        public void Update(Dratelio.Paris.ISettings settings)
        {
            m_settings = settings ?? throw new System.ArgumentNullException();
            m_toneDataConverter?.Update(m_settings);
            m_speechDataConverter?.Update(m_settings);
            m_freiburgerDataConverter?.Update(m_settings);
            m_sisiDataConverter?.Update(m_settings);
            m_ablbDataConverter?.Update(m_settings);
            m_mlbDataConverter?.Update(m_settings);
            m_toneDecayDataConverter?.Update(m_settings);
            m_langenbeckDataConverter?.Update(m_settings);
            m_provideAllAudiometries = true;
        }

        /// <summary>
        /// Replaces all nine converters with new ones built from this session and the currently
        /// stored settings and device information, and records which types have no points. The last
        /// delivered counts are left untouched, so the next GetTestData can compare old and new.
        /// </summary>
        public void Update(Dratelio.Paris.InterfaceTypes.Session session)
        {
            m_emptySession = session.IsEmpty;

            m_toneDataConverter = new ToneDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptyToneAudiometry = m_toneDataConverter.AudiometryPointCount == 0;

            m_speechDataConverter = new SpeechDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptySpeechAudiometry = m_speechDataConverter.AudiometryPointCount == 0;

            m_freiburgerDataConverter = new FreiburgerDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptyFreiburgerAudiometry = m_freiburgerDataConverter.AudiometryPointCount == 0;

            m_quickSinDataConverter = new QuickSinDataConverter(session, m_deviceInformationModel);
            m_emptyQuickSinAudiometry = m_quickSinDataConverter.AudiometryPointCount == 0;

            m_sisiDataConverter = new SisiDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptySisiAudiometry = m_sisiDataConverter.AudiometryPointCount == 0;

            m_ablbDataConverter = new AblbDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptyAblbAudiometry = m_ablbDataConverter.AudiometryPointCount == 0;

            m_mlbDataConverter = new MlbDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptyMlbAudiometry = m_mlbDataConverter.AudiometryPointCount == 0;

            m_toneDecayDataConverter = new ToneDecayDataConverter(session, m_settings, m_deviceInformationModel);
            m_emptyToneDecayAudiometry = m_toneDecayDataConverter.AudiometryPointCount == 0;

            m_langenbeckDataConverter = new LangenbeckDataConverter(session, m_settings, m_deviceInformationModel);

            m_emptyLangenbeckAudiometry = m_langenbeckDataConverter.AudiometryPointCount == 0;
        }

        /// <summary>
        /// Rebuilds the pure-tone averages from the model for the current settings: each
        /// (transducer, ear) pair returned is copied into its matching slot.
        /// </summary>
        public void Update(PureToneAverageModel pureToneAverageModel)
        {
            // Reset first, so a pair that the new model does not return does not keep a value from
            // an earlier model.
            m_pureToneAverages.Reset();
            foreach (var pta in pureToneAverageModel.GetPtas(m_settings))
            {
                // Each key is tested against all six pairs; a key matching none of them is
                // dropped.
                if (pta.Key == (Transducer.Phone, EarSide.Left))
                {
                    m_pureToneAverages.PhoneLeft = pta.Value;
                }

                if (pta.Key == (Transducer.Phone, EarSide.Right))
                {
                    m_pureToneAverages.PhoneRight = pta.Value;
                }

                if (pta.Key == (Transducer.Insert, EarSide.Left))
                {
                    m_pureToneAverages.InsertPhoneLeft = pta.Value;
                }

                if (pta.Key == (Transducer.Insert, EarSide.Right))
                {
                    m_pureToneAverages.InsertPhoneRight = pta.Value;
                }

                if (pta.Key == (Transducer.Bone, EarSide.Left))
                {
                    m_pureToneAverages.BoneLeft = pta.Value;
                }

                if (pta.Key == (Transducer.Bone, EarSide.Right))
                {
                    m_pureToneAverages.BoneRight = pta.Value;
                }
            }
            // The calculation flag is set only when at least one average was filled; otherwise it
            // keeps whatever Reset left. This reads the settings' tone section, so settings must
            // have been set before this update whenever any average exists.
            if (m_pureToneAverages.HasAnyData)
            {
                m_pureToneAverages.IsCalculationExtended = PtaCalculationMethod.Extended == m_settings.Tone.PtaCalculationMethod;
            }
        }

        /// <summary>
        /// Stores a deferred query. The lambda reads the Freiburger converter field when the SRTs
        /// are enumerated inside GetTestData, not now, so it uses that session's converter and
        /// copies its points to a list once per SRT. Setting the flag makes the next delivery
        /// include the Freiburger record whatever type is preferred.
        /// </summary>
        public void Update(FreiburgerSrtModel freiburgerSrtModel) { m_freiburgerSrts = freiburgerSrtModel.Values.Select(f => f.ToFreiburgerSrt(m_freiburgerDataConverter.AudiometryPoints.ToList())); m_provideFreiburgerAudiometry = true; }

        /// <summary>
        /// Builds a record holding only the device information and an empty tone audiometry, which
        /// GetTestData returns as its sole record when the tone count has dropped from one to zero;
        /// the other GetEmptied methods repeat these steps for their own type.
        /// </summary>
        private ITestData GetEmptiedToneTestData(DeviceInformation deviceInformation)
        {
            // A new builder per call, so emptied records share no state.
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyToneAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedSpeechTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptySpeechAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedFreiburgerTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyFreiburgerAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedQuickSinTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyQuickSinAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedSisiTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptySisiAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedAblbTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyAblbAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedMlbTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyMlbAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedToneDecayTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyToneDecayAudiometry();

            return testDataBuilder.GetTestData();
        }

        private ITestData GetEmptiedLangenbeckTestData(DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(e => e.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData().AddDeviceInformation(deviceInformation);
            testDataBuilder.AddEmptyLangenbeckAudiometry();

            return testDataBuilder.GetTestData();
        }

        /// <summary>
        ///     Returns all measurement data from the current session which must be imported to NOAH.
        /// </summary>
        /// <returns>Test data for all defined audiometries.</returns>
        /// <param name="preferredAudiometry">
        /// Currently active audiometry. Test data of this audiometry type will be returned last.
        /// Default is QuickSin. This prior sorting, test data of this audiometry type will encounter less overdrawing.
        /// </param>
        public IEnumerable<ITestData> GetTestData(DeviceInformation deviceInformation, AudiometryTestType preferredAudiometry = AudiometryTestType.QuickSin)
        {
            // Like the rest of this iterator, runs only when enumerated, not on the call. An empty
            // session is ignored when the last deliveries held two or more points in total.
            // Example: 10 tone points delivered earlier, then an empty session, gives an empty
            // sequence and all counts back to zero, so a further empty poll finds a sum of 0 and
            // falls through. With a total of exactly 1, or a session that is not empty, the
            // per-type checks below decide.
            if (m_emptySession && 1 < m_lastToneAudiometryPointCount + m_lastSpeechAudiometryPointCount + m_lastFreiburgerAudiometryPointCount + m_lastQuickSinAudiometryPointCount + m_lastSisiAudiometryPointCount + m_lastToneDecayAudiometryPointCount
                + m_lastAblbAudiometryPointCount + m_lastMlbAudiometryPointCount + m_lastLangenbeckAudiometryPointCount)
            {
                /* A session from device might be polled more than once, as the import to noah or easyCom for example might take some time. If there is an polling during this
                     * period, the session information from device is updated with empty values (the user might have switched to another session or even have started the next
                     * measurement). In that case this empty session like result is ignored.
                     * This is mainly required for devices like MA27S, which delivers the resulting session data only.
                     */
                m_lastToneAudiometryPointCount = 0;
                m_lastSisiAudiometryPointCount = 0;
                m_lastAblbAudiometryPointCount = 0;
                m_lastMlbAudiometryPointCount = 0;
                m_lastToneDecayAudiometryPointCount = 0;
                m_lastLangenbeckAudiometryPointCount = 0;
                m_lastSpeechAudiometryPointCount = 0;
                m_lastFreiburgerAudiometryPointCount = 0;
                m_lastQuickSinAudiometryPointCount = 0;
                yield break;
            }

            // Each of the nine checks below fires when a type now has no points and its last count
            // was exactly one. Only the first match in this order (tone, Ablb, Mlb, ToneDecay,
            // Sisi, Langenbeck, speech, Freiburger, QuickSin) yields its emptied record and ends
            // the call, so another type in the same state is handled on a later call. A type whose
            // last count was larger is not caught here and reaches the normal path below.
            if (m_emptyToneAudiometry && 1 == m_lastToneAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastToneAudiometryPointCount = 0;
                // The count was zeroed just before, so this emptied record is produced only once,
                // even if the caller stops enumerating after it.
                yield return GetEmptiedToneTestData(deviceInformation);
                yield break;
            }

            if (m_emptyAblbAudiometry && 1 == m_lastAblbAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastAblbAudiometryPointCount = 0;
                yield return GetEmptiedAblbTestData(deviceInformation);
                yield break;
            }

            if (m_emptyMlbAudiometry && 1 == m_lastMlbAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastMlbAudiometryPointCount = 0;
                yield return GetEmptiedMlbTestData(deviceInformation);
                yield break;
            }

            if (m_emptyToneDecayAudiometry && 1 == m_lastToneDecayAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastToneDecayAudiometryPointCount = 0;
                yield return GetEmptiedToneDecayTestData(deviceInformation);
                yield break;
            }

            if (m_emptySisiAudiometry && 1 == m_lastSisiAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastSisiAudiometryPointCount = 0;
                yield return GetEmptiedSisiTestData(deviceInformation);
                yield break;
            }

            if (m_emptyLangenbeckAudiometry && 1 == m_lastLangenbeckAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied tone based test data.
                */
                m_lastLangenbeckAudiometryPointCount = 0;
                yield return GetEmptiedLangenbeckTestData(deviceInformation);
                yield break;
            }

            // The speech-based checks come after all tone-based ones, so a tone-based emptied
            // record is returned first when both apply.
            if (m_emptySpeechAudiometry && 1 == m_lastSpeechAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied speech based test data.
                */
                m_lastSpeechAudiometryPointCount = 0;
                yield return GetEmptiedSpeechTestData(deviceInformation);
                yield break;
            }

            if (m_emptyFreiburgerAudiometry && 1 == m_lastFreiburgerAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied speech based test data.
                */
                m_lastFreiburgerAudiometryPointCount = 0;
                yield return GetEmptiedFreiburgerTestData(deviceInformation);
                yield break;
            }

            if (m_emptyQuickSinAudiometry && 1 == m_lastQuickSinAudiometryPointCount)
            {
                /* A session with previous measurement data might be polled once again after the previous actions have triggered an emptied session information. In this case return
                * an emptied speech based test data.
                */
                m_lastQuickSinAudiometryPointCount = 0;
                yield return GetEmptiedQuickSinTestData(deviceInformation);
                yield break;
            }

            // Until a session update has created the converters, nothing is yielded and the
            // full-delivery request stays set.
            if (null == m_toneDataConverter || null == m_ablbDataConverter || null == m_mlbDataConverter || null == m_langenbeckDataConverter || null == m_speechDataConverter || null == m_freiburgerDataConverter || null == m_quickSinDataConverter
                || null == m_sisiDataConverter || null == m_toneDecayDataConverter) yield break;

            // A type not rebuilt in this call stays null and is dropped by the filter at the end.
            ITestData toneTestData = null;
            ITestData speechTestData = null;
            ITestData freiburgerTestData = null;
            ITestData quickSinTestData = null;
            ITestData sisiTestData = null;
            ITestData ablbTestData = null;
            ITestData mlbTestData = null;
            ITestData toneDecayTestData = null;
            ITestData langenbeckTestData = null;

            // Each type is built only when it is the preferred one or a full delivery is pending,
            // and its point count is stored at the same moment. Example: after a full delivery, a
            // call with Tone preferred rebuilds only tone, while the other counts keep their
            // earlier values for the emptied checks.
            if (preferredAudiometry == AudiometryTestType.Tone || m_provideAllAudiometries)
            {
                m_lastToneAudiometryPointCount = m_toneDataConverter.AudiometryPointCount;
                // Tone receives the pure-tone averages as filled by the latest
                // PureToneAverageModel update.
                toneTestData = m_toneDataConverter.GetTestData(deviceInformation, m_pureToneAverages);
            }

            if (preferredAudiometry == AudiometryTestType.Sisi || m_provideAllAudiometries)
            {
                m_lastSisiAudiometryPointCount = m_sisiDataConverter.AudiometryPointCount;
                sisiTestData = m_sisiDataConverter.GetTestData(deviceInformation);
            }

            if (preferredAudiometry == AudiometryTestType.Ablb || m_provideAllAudiometries)
            {
                m_lastAblbAudiometryPointCount = m_ablbDataConverter.AudiometryPointCount;
                ablbTestData = m_ablbDataConverter.GetTestData(deviceInformation);
            }

            if (preferredAudiometry == AudiometryTestType.Mlb || m_provideAllAudiometries)
            {
                m_lastMlbAudiometryPointCount = m_mlbDataConverter.AudiometryPointCount;
                mlbTestData = m_mlbDataConverter.GetTestData(deviceInformation);
            }

            if (preferredAudiometry == AudiometryTestType.ToneDecay || m_provideAllAudiometries)
            {
                m_lastToneDecayAudiometryPointCount = m_toneDecayDataConverter.AudiometryPointCount;
                toneDecayTestData = m_toneDecayDataConverter.GetTestData(deviceInformation);
            }

            if (preferredAudiometry == AudiometryTestType.Langenbeck || m_provideAllAudiometries)
            {
                m_lastLangenbeckAudiometryPointCount = m_langenbeckDataConverter.AudiometryPointCount;
                // Langenbeck also receives the pure-tone averages.
                langenbeckTestData = m_langenbeckDataConverter.GetTestData(deviceInformation, m_pureToneAverages);
            }

            if (preferredAudiometry == AudiometryTestType.Speech || m_provideAllAudiometries)
            {
                m_lastSpeechAudiometryPointCount = m_speechDataConverter.AudiometryPointCount;
                speechTestData = m_speechDataConverter.GetTestData(deviceInformation);
            }

            // Freiburger is also rebuilt after an SRT update; clearing the flag here means one SRT
            // update causes one extra rebuild.
            if (preferredAudiometry == AudiometryTestType.Freiburger || m_provideFreiburgerAudiometry || m_provideAllAudiometries)
            {
                m_provideFreiburgerAudiometry = false;
                m_lastFreiburgerAudiometryPointCount = m_freiburgerDataConverter.AudiometryPointCount;
                // Enumerating the SRTs here runs the deferred query against the Freiburger
                // converter of the current session.
                freiburgerTestData = m_freiburgerDataConverter.GetTestData(deviceInformation, m_freiburgerSrts);
            }

            if (preferredAudiometry == AudiometryTestType.QuickSin || m_provideAllAudiometries)
            {
                m_lastQuickSinAudiometryPointCount = m_quickSinDataConverter.AudiometryPointCount;
                quickSinTestData = m_quickSinDataConverter.GetTestData(deviceInformation);
            }

            // The preferred type ends up last in the returned array.
            var orderedTestData = OrderTestData(preferredAudiometry, toneTestData, speechTestData, freiburgerTestData, quickSinTestData, sisiTestData, ablbTestData, mlbTestData, toneDecayTestData, langenbeckTestData);

            // Null records and records holding no IAudiometryMeasurements data are skipped, so a
            // type with no points yields nothing; the ?? false treats a null record as having no
            // data.
            foreach (var testData in orderedTestData.Where(testData => testData?.HasData<IAudiometryMeasurements>() ?? false)) yield return testData;

            // Reached only when the caller enumerates to the end; a caller that stops early, or an
            // exception from OrderTestData, leaves the full-delivery request set for the next
            // call.
            m_provideAllAudiometries = false;
        }

        /// <summary>
        /// Fixes the delivery order of the nine records, always with the preferred type last; for
        /// Ablb and Mlb the Sisi record leads, otherwise QuickSin or, when QuickSin is preferred,
        /// Freiburger does. Entries may be null; the caller filters them.
        /// </summary>
        private static ITestData[] OrderTestData(AudiometryTestType preferredAudiometry, ITestData toneTestData, ITestData speechTestData, ITestData freiburgerTestData, ITestData quickSinTestData, ITestData sisiTestData, ITestData ablbTestData, ITestData mlbTestData,
            ITestData toneDecayTestData, ITestData langenbeckTestData)
        {
            switch (preferredAudiometry)
            {
                case AudiometryTestType.Tone:
                    return new[] { quickSinTestData, freiburgerTestData, speechTestData, langenbeckTestData, mlbTestData, ablbTestData, toneDecayTestData, sisiTestData, toneTestData };
                case AudiometryTestType.Speech:
                    return new[] { quickSinTestData, freiburgerTestData, langenbeckTestData, mlbTestData, ablbTestData, toneDecayTestData, sisiTestData, toneTestData, speechTestData };
                case AudiometryTestType.Freiburger:
                    return new[] { quickSinTestData, speechTestData, langenbeckTestData, mlbTestData, ablbTestData, toneDecayTestData, sisiTestData, toneTestData, freiburgerTestData };
                case AudiometryTestType.QuickSin:
                    return new[] { freiburgerTestData, speechTestData, langenbeckTestData, mlbTestData, ablbTestData, toneDecayTestData, sisiTestData, toneTestData, quickSinTestData };
                case AudiometryTestType.Sisi:
                    return new[] { quickSinTestData, freiburgerTestData, speechTestData, langenbeckTestData, mlbTestData, ablbTestData, toneDecayTestData, toneTestData, sisiTestData };
                case AudiometryTestType.Ablb:
                    return new[] { sisiTestData, quickSinTestData, freiburgerTestData, speechTestData, langenbeckTestData, mlbTestData, toneDecayTestData, toneTestData, ablbTestData };
                case AudiometryTestType.Mlb:
                    return new[] { sisiTestData, quickSinTestData, freiburgerTestData, speechTestData, langenbeckTestData, ablbTestData, toneDecayTestData, toneTestData, mlbTestData };
                case AudiometryTestType.ToneDecay:
                    return new[] { quickSinTestData, freiburgerTestData, speechTestData, langenbeckTestData, mlbTestData, ablbTestData, sisiTestData, toneTestData, toneDecayTestData };
                case AudiometryTestType.Langenbeck:
                    return new[] { quickSinTestData, freiburgerTestData, speechTestData, mlbTestData, ablbTestData, toneDecayTestData, sisiTestData, toneTestData, langenbeckTestData };
                // These types have no converter here and throw NotImplementedException. Because
                // this runs inside the iterator, the exception surfaces during enumeration, after
                // the counts of any rebuilt types were already updated.
                case AudiometryTestType.ToneStenger:
                case AudiometryTestType.ToneHf:
                case AudiometryTestType.SpeechStenger:
                case AudiometryTestType.MasterHearingAid:
                    throw new NotImplementedException();
                default:
                    // Any other value throws ArgumentOutOfRangeException, likewise during
                    // enumeration.
                    throw new ArgumentOutOfRangeException(nameof(preferredAudiometry), preferredAudiometry, null);
            }
        }
    }
}
