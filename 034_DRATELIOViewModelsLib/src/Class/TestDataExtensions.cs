/*
 * Classifies one test-data object by the measurements it carries, and derives from that its
 * measurement type, filter types, category, display and database names, ear side and pass/fail
 * status. It can also split the test into one test-data object per distinct kind. Every classifier
 * probes the containers in the same order: impedance first, then audiometry, then otoacoustic
 * emissions, so a test carrying several kinds is described by the first one found. Names build on
 * GetMeasurementType and localized strings from LanguageReader. Distinct rebuilds new test-data
 * objects through TestDataBuilder and hands it GetName as a delegate. The methods keep no state of
 * their own and read only the test data passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.DataManagement.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ViewModelsLib.Class {
    public static class TestDataExtensions {
        /// <summary>
        /// True both when testData itself is null and when it holds no IMeasurements container,
        /// since the null-conditional turns the whole comparison operand into null in the first
        /// case.
        /// </summary>
        public static bool IsNull(this ITestData testData) => testData?.Get<IMeasurements>() == null;

        /// <summary>
        /// Picks exactly one type by fixed precedence: impedance subtypes in the order below, then
        /// tone audiometry before every other audiometry kind, then otoacoustic emissions, and None
        /// when nothing matches. A null testData also yields None.
        /// </summary>
        public static MeasurementTypeEnum GetMeasurementType(this ITestData testData) {
            var impedanceMeasurements = testData?.Get<IImpedanceMeasurements>();
            if (impedanceMeasurements != null) {
                // A combined tympanogram-with-reflexes record counts as TympReflex only at 226 Hz
                // or 1000 Hz, or when no frequency is stored. With any other frequency, for
                // example 678 Hz, it falls through and is reported by the HasTympanometry check
                // below if that flag is set.
                if (impedanceMeasurements.HasTympReflexes) {
                    var tympanogramFrequency = impedanceMeasurements.TympanogramFrequency;
                    if (tympanogramFrequency.HasValue) {
                        double value = tympanogramFrequency.GetValueOrDefault();
                        // Exact double equality: a stored 226.0 matches, 225.9 does not.
                        if (value.Equals(226d) || value.Equals(1000d)) {
                            return MeasurementTypeEnum.TympReflex;
                        }
                    } else {
                        return MeasurementTypeEnum.TympReflex;
                    }
                }

                if (impedanceMeasurements.HasTympanometry) {
                    return MeasurementTypeEnum.Tympanometry;
                }

                if (impedanceMeasurements.HasReflexes) {
                    return MeasurementTypeEnum.Reflex;
                }

                if (impedanceMeasurements.HasReflexDecays) {
                    return MeasurementTypeEnum.ReflexDecay;
                }

                if (impedanceMeasurements.HasEtfIntact) {
                    return MeasurementTypeEnum.EtfIntact;
                }

                if (impedanceMeasurements.HasEtfPerforated) {
                    return MeasurementTypeEnum.EtfPerforated;
                }
            }

            // Reached only when the impedance container is missing or none of its flags matched.
            var audiometryMeasurements = testData?.Get<IAudiometryMeasurements>();
            if (audiometryMeasurements != null) {
                // Manual, secondary manual and automatic tone audiometry all collapse to
                // ToneAudiometry, and this wins over every other audiometry kind in the same
                // record.
                if (audiometryMeasurements.HasManualToneAudiometry || audiometryMeasurements.HasSecondaryManualToneAudiometry || audiometryMeasurements.HasAutomaticToneAudiometry) {
                    return MeasurementTypeEnum.ToneAudiometry;
                }

                if (audiometryMeasurements.HasSpeechAudiometry) {
                    // Freiburger is treated as a flavour of speech audiometry, so it is only
                    // reported when HasSpeechAudiometry is also set.
                    return audiometryMeasurements.HasFreiburgerAudiometry
                        ? MeasurementTypeEnum.FreiburgerAudiometry
                        : MeasurementTypeEnum.SpeechAudiometry;
                }

                if (audiometryMeasurements.HasQuickSinAudiometry) {
                    return MeasurementTypeEnum.QuickSinAudiometry;
                }

                if (audiometryMeasurements.HasSisiAudiometry) {
                    return MeasurementTypeEnum.SisiAudiometry;
                }

                if (audiometryMeasurements.HasToneDecayAudiometry) {
                    return MeasurementTypeEnum.ToneDecayAudiometry;
                }

                if (audiometryMeasurements.HasAblbAudiometry) {
                    return MeasurementTypeEnum.AblbAudiometry;
                }

                if (audiometryMeasurements.HasMlbAudiometry) {
                    return MeasurementTypeEnum.MlbAudiometry;
                }

                if (audiometryMeasurements.HasLangenbeckAudiometry) {
                    return MeasurementTypeEnum.LangenbeckAudiometry;
                }
            }

            var oaeMeasurements = testData?.Get<IOaeMeasurements>();
            // HasData<IOaeMeasurements>() must return true; a non-null OAE container alone is not
            // enough to leave None.
            if (oaeMeasurements?.HasData<IOaeMeasurements>() == true) {
                return MeasurementTypeEnum.OtoacousticEmission;
            }

            return MeasurementTypeEnum.None;
        }

        /// <summary>
        /// Finer-grained counterpart of GetMeasurementType with the same container order. It also
        /// separates tympanogram probe frequencies, ipsilateral from contralateral reflex decay,
        /// manual from automatic tone audiometry, and each OAE protocol. Unlike GetMeasurementType
        /// it throws InvalidOperationException when one audiometry record cannot map to a single
        /// filter type.
        /// </summary>
        public static MeasurementFilterTypeEnum GetMeasurementFilterType(this ITestData testData) {
            var impedanceMeasurements = testData?.Get<IImpedanceMeasurements>();
            if (impedanceMeasurements != null) {
                // A combined record maps only at 226 Hz and 1000 Hz. Without a frequency or with
                // another value it falls through, so a 678 Hz combined record becomes
                // Tympanometry678Hz if HasTympanometry is also set.
                if (impedanceMeasurements.HasTympReflexes) {
                    var tympanogramFrequency = impedanceMeasurements.TympanogramFrequency;
                    if (tympanogramFrequency.HasValue) {
                        double value = tympanogramFrequency.GetValueOrDefault();
                        if (value.Equals(226d)) {
                            return MeasurementFilterTypeEnum.TympReflex226Hz;
                        }

                        if (value.Equals(1000d)) {
                            return MeasurementFilterTypeEnum.TympReflex1000Hz;
                        }
                    }
                }

                // Only the probe frequencies 226, 678, 800 and 1000 Hz have their own filter
                // types. Tympanometry at any other frequency, or without one, continues to the
                // reflex and later checks.
                if (impedanceMeasurements.HasTympanometry) {
                    var tympanogramFrequency = impedanceMeasurements.TympanogramFrequency;
                    if (tympanogramFrequency.HasValue) {
                        double value = tympanogramFrequency.GetValueOrDefault();
                        if (value.Equals(226d)) {
                            return MeasurementFilterTypeEnum.Tympanometry226Hz;
                        }

                        if (value.Equals(678d)) {
                            return MeasurementFilterTypeEnum.Tympanometry678Hz;
                        }

                        if (value.Equals(800d)) {
                            return MeasurementFilterTypeEnum.Tympanometry800Hz;
                        }

                        if (value.Equals(1000d)) {
                            return MeasurementFilterTypeEnum.Tympanometry1000Hz;
                        }
                    }
                }

                if (impedanceMeasurements.HasReflexes) {
                    return MeasurementFilterTypeEnum.Reflex;
                }

                if (impedanceMeasurements.HasReflexDecays) {
                    // Reflex decay is split by ReflexMode only for device types that transfer ipsi
                    // and contra results separately. Any other ReflexMode, or any other device
                    // type, gets the generic ReflexDecay.
                    if (testData.DeviceType.TransfersSeparatedIpsiContra()) {
                        switch (impedanceMeasurements.ReflexMode) {
                            case ReflexMode.Ipsilateral:
                                return MeasurementFilterTypeEnum.ReflexDecayIPSI;
                            case ReflexMode.Contralateral:
                                return MeasurementFilterTypeEnum.ReflexDecayCONTRA;
                        }
                    }

                    return MeasurementFilterTypeEnum.ReflexDecay;
                }

                if (impedanceMeasurements.HasEtfIntact) {
                    return MeasurementFilterTypeEnum.ETFIntact;
                }

                if (impedanceMeasurements.HasEtfPerforated) {
                    return MeasurementFilterTypeEnum.ETFPerforated;
                }
            }

            var audiometryMeasurements = testData?.Get<IAudiometryMeasurements>();
            if (audiometryMeasurements != null) {
                // Secondary manual tone audiometry counts as manual here.
                var hasManualToneAudiometry = audiometryMeasurements.HasManualToneAudiometry || audiometryMeasurements.HasSecondaryManualToneAudiometry;
                var hasAutomaticToneAudiometry = audiometryMeasurements.HasAutomaticToneAudiometry;
                var hasSpeechAudiometry = audiometryMeasurements.HasSpeechAudiometry;
                var hasQuickSinAudiometry = audiometryMeasurements.HasQuickSinAudiometry;
                var hasSisiAudiometry = audiometryMeasurements.HasSisiAudiometry;
                var hasToneDecayAudiometry = audiometryMeasurements.HasToneDecayAudiometry;
                var hasAblbAudiometry = audiometryMeasurements.HasAblbAudiometry;
                var hasMlbAudiometry = audiometryMeasurements.HasMlbAudiometry;
                var hasLangenbeckAudiometry = audiometryMeasurements.HasLangenbeckAudiometry;
                // Both guards run before any return, so manual plus automatic tone, or speech plus
                // any tone audiometry, throws even though a later branch could match. Other mixes,
                // such as SISI plus QuickSin, do not throw and resolve by the order of the checks
                // below.
                if (hasManualToneAudiometry && hasAutomaticToneAudiometry) {
                    throw new InvalidOperationException("Cannot determine distinct measurement filter type.");
                }

                if (hasSpeechAudiometry && (hasManualToneAudiometry || hasAutomaticToneAudiometry)) {
                    throw new InvalidOperationException("Cannot determine distinct measurement filter type.");
                }

                if (hasManualToneAudiometry) {
                    return MeasurementFilterTypeEnum.ToneAudiometryManual;
                }

                if (hasAutomaticToneAudiometry) {
                    return MeasurementFilterTypeEnum.ToneAudiometryAutomatic;
                }

                if (hasSpeechAudiometry) {
                    return audiometryMeasurements.HasFreiburgerAudiometry
                        ? MeasurementFilterTypeEnum.SpeechAudiometryFreiburger
                        : MeasurementFilterTypeEnum.SpeechAudiometry;
                }

                if (hasQuickSinAudiometry) {
                    return MeasurementFilterTypeEnum.QuickSinAudiometry;
                }

                if (hasSisiAudiometry) {
                    return MeasurementFilterTypeEnum.SisiAudiometry;
                }

                if (hasToneDecayAudiometry) {
                    return MeasurementFilterTypeEnum.ToneDecayAudiometry;
                }

                if (hasAblbAudiometry) {
                    return MeasurementFilterTypeEnum.AblbAudiometry;
                }

                if (hasMlbAudiometry) {
                    return MeasurementFilterTypeEnum.MlbAudiometry;
                }

                if (hasLangenbeckAudiometry) {
                    return MeasurementFilterTypeEnum.LangenbeckAudiometry;
                }
            }

            var oaeMeasurements = testData?.Get<IOaeMeasurements>();
            // Each listed OAE protocol maps to its own filter type, and the NHS_17s, NHS_35s,
            // NHSD_35s, NHSU_35s, TE_H and TE_M protocols additionally split on
            // HasModifiedProtocols. A protocol missing from the switch falls out to None.
            if (oaeMeasurements?.HasData<IOaeMeasurements>() == true) {
                var hasModifiedProtocols = oaeMeasurements.HasModifiedProtocols;
                switch (oaeMeasurements.ProtocolType) {
                    case OaeProtocolType.DP_4_8s:
                        return MeasurementFilterTypeEnum.DP4s;

                    case OaeProtocolType.DP_2_0s:
                        return MeasurementFilterTypeEnum.DP2s;

                    case OaeProtocolType.NHS_17s:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.NHS17sModified
                            : MeasurementFilterTypeEnum.NHS17s;

                    case OaeProtocolType.NHS_35s:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.NHS35sModified
                            : MeasurementFilterTypeEnum.NHS35s;

                    case OaeProtocolType.NHSD_35s:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.NHS35dModified
                            : MeasurementFilterTypeEnum.NHS35d;

                    case OaeProtocolType.NHSU_35s:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.NHS35uModified
                            : MeasurementFilterTypeEnum.NHS35u;

                    case OaeProtocolType.TE_64:
                        return MeasurementFilterTypeEnum.TE64s;

                    case OaeProtocolType.TE_32:
                        return MeasurementFilterTypeEnum.TE32s;

                    case OaeProtocolType.TE_H:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.HighLevelModified
                            : MeasurementFilterTypeEnum.HighLevel;

                    case OaeProtocolType.TE_M:
                        return hasModifiedProtocols
                            ? MeasurementFilterTypeEnum.MediumLevelModified
                            : MeasurementFilterTypeEnum.MediumLevel;
                }
            }

            return MeasurementFilterTypeEnum.None;
        }

        /// <summary>
        /// Lists every filter type present instead of one. Impedance and OAE each contribute the
        /// single value of GetMeasurementFilterType. Audiometry contributes one entry per set flag,
        /// in the order checked, and never calls GetMeasurementFilterType, so manual plus automatic
        /// tone yields both entries instead of throwing. As an iterator it runs only when
        /// enumerated and re-reads the flags on every enumeration.
        /// </summary>
        public static IEnumerable<MeasurementFilterTypeEnum> GetMeasurementFilterTypes(
            this ITestData testData) {
            if (testData.HasData<IImpedanceMeasurements>()) {
                yield return GetMeasurementFilterType(testData);
            }

            var audiometryMeasurements = testData.Get<IAudiometryMeasurements>();
            if (audiometryMeasurements != null) {
                if (audiometryMeasurements.HasManualToneAudiometry) {
                    yield return MeasurementFilterTypeEnum.ToneAudiometryManual;
                }

                if (audiometryMeasurements.HasAutomaticToneAudiometry) {
                    yield return MeasurementFilterTypeEnum.ToneAudiometryAutomatic;
                }

                if (audiometryMeasurements.HasSpeechAudiometry) {
                    yield return audiometryMeasurements.HasFreiburgerAudiometry
                        ? MeasurementFilterTypeEnum.SpeechAudiometryFreiburger
                        : MeasurementFilterTypeEnum.SpeechAudiometry;
                }

                if (audiometryMeasurements.HasQuickSinAudiometry) {
                    yield return MeasurementFilterTypeEnum.QuickSinAudiometry;
                }

                if (audiometryMeasurements.HasSisiAudiometry) {
                    yield return MeasurementFilterTypeEnum.SisiAudiometry;
                }

                if (audiometryMeasurements.HasToneDecayAudiometry) {
                    yield return MeasurementFilterTypeEnum.ToneDecayAudiometry;
                }

                if (audiometryMeasurements.HasAblbAudiometry) {
                    yield return MeasurementFilterTypeEnum.AblbAudiometry;
                }

                if (audiometryMeasurements.HasMlbAudiometry) {
                    yield return MeasurementFilterTypeEnum.MlbAudiometry;
                }

                if (audiometryMeasurements.HasLangenbeckAudiometry) {
                    yield return MeasurementFilterTypeEnum.LangenbeckAudiometry;
                }
            }

            var oaeMeasurements = testData.Get<IOaeMeasurements>();
            if (oaeMeasurements?.HasData<IOaeMeasurements>() == true) {
                // GetMeasurementFilterType re-probes impedance and audiometry before its OAE
                // switch, so this is the OAE protocol filter only when no earlier check there
                // returns first.
                yield return GetMeasurementFilterType(testData);
            }
        }

        /// <summary>
        /// Coarse category with the same precedence of impedance, then audiometry, then OAE, using
        /// HasData for the first two. For OAE it separates DPOAE from TEOAE and throws
        /// NotSupportedException when one record holds both. Returns Undefined when nothing
        /// qualifies, including an OAE container with neither flag set.
        /// </summary>
        public static MeasurementCategory GetMeasurementCategory(this ITestData testData) {
            if (testData.HasData<IImpedanceMeasurements>()) {
                return MeasurementCategory.Impedance;
            }

            if (testData.HasData<IAudiometryMeasurements>()) {
                return MeasurementCategory.Audiometry;
            }

            var oaeMeasurements = testData.Get<IOaeMeasurements>();
            if (oaeMeasurements != null) {
                if (oaeMeasurements.HasDpOae && oaeMeasurements.HasTeOae) {
                    throw new NotSupportedException("Mixing DPOAE and TEOAE in a single test is not supported.");
                }

                if (oaeMeasurements.HasDpOae) {
                    return MeasurementCategory.DpOae;
                }

                if (oaeMeasurements.HasTeOae) {
                    return MeasurementCategory.TeOae;
                }
            }

            return MeasurementCategory.Undefined;
        }

        /// <summary>
        /// Splits one test into tests that each hold a single kind of measurement, and returns
        /// impedance tests unchanged. An audiometry test yields up to three new tests in this
        /// order: manual tone, automatic tone, then one bundling every other audiometry kind
        /// present; with none of those flags it yields nothing. An OAE test yields one new test per
        /// protocol group, and any other test is returned as is.
        /// </summary>
        public static IEnumerable<ITestData> Distinct(this ITestData testData) {
            if (testData.HasData<IImpedanceMeasurements>()) {
                yield return testData;
            } else {
                var audiometryMeasurements = testData.Get<IAudiometryMeasurements>();
                if (audiometryMeasurements != null) {
                    // One builder serves every part this iterator yields. Each round must run
                    // CreateNewTestData, AddDeviceInformation, the item calls and GetTestData in
                    // that order, so every part gets the source test's creation date and device
                    // information.
                    var testDataBuilder =
                        new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);

                    if (audiometryMeasurements.HasManualToneAudiometry) {
                        testDataBuilder.CreateNewTestData(audiometryMeasurements.CreateDate);
                        testDataBuilder.AddDeviceInformation(testData.DeviceInformation);
                        // Pure-tone averages are attached only to the manual part; the automatic
                        // part below receives none.
                        testDataBuilder.AddPureToneAverages(audiometryMeasurements.PureToneAverages);
                        // Items are chosen by each entry's ThresholdMethod, so the manual part
                        // holds only entries marked Manual and the automatic part only those
                        // marked Automatic.
                        testDataBuilder.AddToneAudiometryItems(audiometryMeasurements.ToneAudiometries
                            .Where(x => ThresholdMethodEnum.Manual == x.ThresholdMethod)
                            .ToArray());
                        yield return testDataBuilder.GetTestData();
                    }

                    if (audiometryMeasurements.HasAutomaticToneAudiometry) {
                        testDataBuilder.CreateNewTestData(audiometryMeasurements.CreateDate);
                        testDataBuilder.AddDeviceInformation(testData.DeviceInformation);
                        testDataBuilder.AddToneAudiometryItems(audiometryMeasurements.ToneAudiometries
                            .Where(x => ThresholdMethodEnum.Automatic == x.ThresholdMethod)
                            .ToArray());
                        yield return testDataBuilder.GetTestData();
                    }

                    // All non-tone kinds share one part, and inside it each kind's items are added
                    // only when its own flag is set. A SISI-only record, for instance, still
                    // yields this part, holding just the SISI items.
                    if (audiometryMeasurements.HasSpeechAudiometry
                        || audiometryMeasurements.HasQuickSinAudiometry
                        || audiometryMeasurements.HasSisiAudiometry
                        || audiometryMeasurements.HasAblbAudiometry
                        || audiometryMeasurements.HasMlbAudiometry
                        || audiometryMeasurements.HasToneDecayAudiometry
                        || audiometryMeasurements.HasLangenbeckAudiometry) {
                        testDataBuilder.CreateNewTestData(audiometryMeasurements.CreateDate);
                        testDataBuilder.AddDeviceInformation(testData.DeviceInformation);
                        if (audiometryMeasurements.HasSpeechAudiometry) {
                            testDataBuilder.AddSpeechAudiometryItems(audiometryMeasurements.SpeechAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasQuickSinAudiometry) {
                            testDataBuilder.AddQuickSinAudiometryItems(audiometryMeasurements.QuickSinAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasSisiAudiometry) {
                            testDataBuilder.AddSisiAudiometryItems(audiometryMeasurements.SisiAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasAblbAudiometry) {
                            testDataBuilder.AddAblbAudiometryItems(audiometryMeasurements.AblbAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasMlbAudiometry) {
                            testDataBuilder.AddMlbAudiometryItems(audiometryMeasurements.MlbAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasToneDecayAudiometry) {
                            testDataBuilder.AddToneDecayAudiometryItems(audiometryMeasurements.ToneDecayAudiometries.ToArray());
                        }

                        if (audiometryMeasurements.HasLangenbeckAudiometry) {
                            testDataBuilder.AddLangenbeckAudiometryItems(audiometryMeasurements.LangenbeckAudiometries.ToArray());
                        }

                        yield return testDataBuilder.GetTestData();
                    }
                } else {
                    var oaeMeasurements = testData.Get<IOaeMeasurements>();
                    if (oaeMeasurements != null) {
                        var testDataBuilder =
                            new TestDataBuilder<IOaeMeasurements>(t => t.GetName(), MessageLogger.Instance);

                        // Grouping is by a value tuple, so emissions share a group only when both
                        // ProtocolType and IsProtocolModified are equal. Two unmodified DP_2_0s
                        // emissions plus one modified DP_2_0s emission give two tests, holding two
                        // and one items. GroupBy keeps groups in the order their keys first
                        // appear.
                        var oaeGroups = oaeMeasurements.OtoacousticEmissions
                            .GroupBy(p => (p.ProtocolType, p.IsProtocolModified));

                        foreach (var group in oaeGroups) {
                            testDataBuilder.CreateNewTestData(oaeMeasurements.CreateDate);
                            testDataBuilder.AddDeviceInformation(testData.DeviceInformation);
                            testDataBuilder.AddOaeItems(group.ToArray());
                            yield return testDataBuilder.GetTestData();
                        }
                    } else {
                        yield return testData;
                    }
                }
            }
        }

        /// <summary>
        /// Short display name. It starts from the display name of GetMeasurementType and refines it
        /// for impedance frequencies, automatic tone audiometry and OAE protocols as described
        /// below.
        /// </summary>
        public static string GetName(this ITestData testData) {
            var measurementType = testData.GetMeasurementType();
            var baseName = measurementType.DisplayName();

            var impedanceMeasurements = testData.Get<IImpedanceMeasurements>();
            if (impedanceMeasurements != null) {
                var tympFreq = impedanceMeasurements.TympanogramFrequency;
                if (tympFreq.HasValue) {
                    var tympanogramFrequency = tympFreq.GetValueOrDefault();
                    if (impedanceMeasurements.HasTympReflexes) {
                        // The "#" placeholder in the localized format string is replaced with the
                        // invariant-culture frequency, a space and the localized hertz unit; 226
                        // gives "226" followed by that unit.
                        return LanguageReader.Instance.GetString(StringIDEnum.MEASUREMENT_SHORT_TYMPREFLEX_FORMAT_STRING)
                            .Replace("#",
                                tympanogramFrequency.ToString(CultureInfo.InvariantCulture) + " " +
                                LanguageReader.Instance.GetString(StringIDEnum.MEASUREMENT_UNIT_HERTZ));
                    }

                    if (impedanceMeasurements.HasTympanometry) {
                        // The frequency here is formatted with the current culture, not the
                        // invariant culture used above, so a fractional value may show a comma in
                        // some locales.
                        return LanguageReader.Instance.GetString(StringIDEnum.MEASUREMENT_NAME_TYMPANOMETRY) + " " +
                               tympanogramFrequency + " " +
                               LanguageReader.Instance.GetString(StringIDEnum.MEASUREMENT_UNIT_HERTZ);
                    }
                }

                // Any impedance container ends the method here, even one with no frequency or no
                // tympanometry.
                return baseName;
            }

            var audiometryMeasurements = testData.Get<IAudiometryMeasurements>();
            if (audiometryMeasurements != null) {
                // Double negation: the base name is kept when any of manual tone, speech,
                // QuickSin, ABLB, MLB, tone decay or Langenbeck audiometry is present. Only when
                // none of these is set does automatic tone audiometry get the localized automatic
                // suffix; an automatic-only record gives the tone audiometry display name, a space
                // and that word. SISI-only and secondary-manual-only records fall through to the
                // OAE check.
                if (!(!audiometryMeasurements.HasManualToneAudiometry
                    && !audiometryMeasurements.HasSpeechAudiometry
                    && !audiometryMeasurements.HasQuickSinAudiometry
                    && !audiometryMeasurements.HasAblbAudiometry
                    && !audiometryMeasurements.HasMlbAudiometry
                    && !audiometryMeasurements.HasToneDecayAudiometry)
                    || audiometryMeasurements.HasLangenbeckAudiometry) {
                    return baseName;
                }

                if (audiometryMeasurements.HasAutomaticToneAudiometry) {
                    return baseName + " " + LanguageReader.Instance.GetString(StringIDEnum.WIZARD_AUTOMATIC);
                }
            }

            var oaeMeasurements = testData.Get<IOaeMeasurements>();
            if (oaeMeasurements != null) {
                // HasModifiedProtocols is passed along with the protocol type, so the name can
                // tell modified and standard runs of one protocol apart.
                return oaeMeasurements.ProtocolType
                    .ToProtocolName(oaeMeasurements.HasModifiedProtocols);
            }

            return baseName;
        }

        /// <summary>
        /// Starts from the stored Name. For device types that transfer ipsi and contra separately,
        /// and only when the test holds reflex decays, it appends a localized ipsi or contra
        /// reflex-decay suffix, with any ReflexMode other than Ipsilateral taking the contra one.
        /// If LanguageReader.Instance is null the suffix is a lone space, because concatenating
        /// null adds nothing.
        /// </summary>
        public static string GetNameForDatabase(this ITestData testData) {
            var testName = testData.Name;

            if (testData.DeviceType.TransfersSeparatedIpsiContra() &&
                testData.Get<IImpedanceMeasurements>() is IImpedanceMeasurements impedanceMeasurements &&
                impedanceMeasurements.HasReflexDecays) {
                testName += impedanceMeasurements.ReflexMode == ReflexMode.Ipsilateral
                    ? " " + LanguageReader.Instance?.GetString(StringIDEnum.MEASUREMENT_NAME_REFLEX_DECAY_ONRS_IPSI)
                    : " " + LanguageReader.Instance?.GetString(StringIDEnum.MEASUREMENT_NAME_REFLEX_DECAY_ONRS_CONTRA);
            }

            return testName;
        }

        /// <summary>
        /// Long display name. With skipReflexes, a combined tympanogram-and-reflex test is named as
        /// plain tympanometry.
        /// </summary>
        public static string GetLongName(this ITestData testData, bool skipReflexes = false) {
            var measurementType = testData.GetMeasurementType();
            if (skipReflexes && MeasurementTypeEnum.TympReflex == measurementType) {
                measurementType = MeasurementTypeEnum.Tympanometry;
            }

            switch (measurementType) {
                case MeasurementTypeEnum.Tympanometry:
                case MeasurementTypeEnum.TympReflex: {
                        var impedanceMeasurements = testData.Get<IImpedanceMeasurements>();
                        // Passes the first tympanogram's ShowUncompensated flag to DisplayName.
                        // This relies on HasTympanometry implying at least one tympanogram, since
                        // First throws on an empty sequence.
                        if (impedanceMeasurements?.HasTympanometry == true) {
                            return measurementType.DisplayName(impedanceMeasurements.Tympanograms.First()
                                .ShowUncompensated);
                        }

                        return measurementType.DisplayName();
                    }

                case MeasurementTypeEnum.OtoacousticEmission: {
                        var oaeMeasurements = testData.Get<IOaeMeasurements>();
                        if (oaeMeasurements == null) {
                            // Without an OAE container the break leads to the plain display name
                            // at the end.
                            break;
                        }

                        // Prefixes the localized type of the first emission. If the list is null
                        // or empty the null-conditional chain yields null, and the concatenation
                        // leaves just the display name.
                        return oaeMeasurements
                                   .OtoacousticEmissions
                                   ?.FirstOrDefault()
                                   ?.Type
                                   .ToLocalizedType()
                               + measurementType.DisplayName();
                    }
            }

            return measurementType.DisplayName();
        }

        /// <summary>
        /// Right is the default when the test has no measurements container.
        /// </summary>
        public static EarSide GetEarSide(this ITestData testData) =>
            testData.Get<IMeasurements>()?.EarSide ?? EarSide.Right;

        /// <summary>
        /// Summarises pass/fail. A combined tympanogram-and-reflex test fails if either part fails,
        /// is Ok only if both are Ok, and is NotDetermined otherwise. Tympanometry or reflexes
        /// alone map their own status, with anything but Ok or Fail becoming NotDetermined.
        /// Audiometry, other impedance kinds such as reflex decay, and a null testData reach the
        /// OAE check, which returns the stored OAE status or null.
        /// </summary>
        public static MeasurementStatus? GetStatus(this ITestData testData) {
            var impedanceMeasurements = testData?.Get<IImpedanceMeasurements>();
            if (impedanceMeasurements != null) {
                if (impedanceMeasurements.HasTympReflexes) {
                    if (MeasurementStatus.Fail == impedanceMeasurements.TympanometryStatus || MeasurementStatus.Fail == impedanceMeasurements.ReflexStatus) {
                        return MeasurementStatus.Fail;
                    }

                    if (MeasurementStatus.Ok == impedanceMeasurements.TympanometryStatus && MeasurementStatus.Ok == impedanceMeasurements.ReflexStatus) {
                        return MeasurementStatus.Ok;
                    }

                    return MeasurementStatus.NotDetermined;
                }

                if (impedanceMeasurements.HasTympanometry) {
                    if (MeasurementStatus.Fail != impedanceMeasurements.TympanometryStatus) {
                        return MeasurementStatus.Ok == impedanceMeasurements.TympanometryStatus
                            ? MeasurementStatus.Ok
                            : MeasurementStatus.NotDetermined;
                    }

                    return MeasurementStatus.Fail;
                }
                else if (impedanceMeasurements.HasReflexes) {
                    if (MeasurementStatus.Fail == impedanceMeasurements.ReflexStatus) {
                        return MeasurementStatus.Fail;
                    }

                    if (MeasurementStatus.Ok == impedanceMeasurements.ReflexStatus) {
                        return MeasurementStatus.Ok;
                    }

                    return MeasurementStatus.NotDetermined;
                }
            }

            var oaeMeasurements = testData?.Get<IOaeMeasurements>();
            if (oaeMeasurements != null) {
                return oaeMeasurements.Status;
            }

            return null;
        }

        /// <summary>
        /// True only when the audiometry container and its tone list both exist and the list is
        /// empty. A missing container or list gives false, because null compared with false is not
        /// equal.
        /// </summary>
        public static bool HasEmptiedToneAudiometry(this ITestData testData) {
            var audiometry = testData.Get<IAudiometryMeasurements>();
            return audiometry?.ToneAudiometries?.Any() == false;
        }

        public static bool HasEmptiedSpeechAudiometry(this ITestData testData) {
            var audiometry = testData.Get<IAudiometryMeasurements>();
            // Speech and Freiburger share SpeechAudiometries, and the Freiburger flag decides
            // which of these two methods reports the empty list.
            return audiometry?.SpeechAudiometries?.Any() == false && !audiometry.HasFreiburgerAudiometry;
        }

        public static bool HasEmptiedFreiburgerAudiometry(this ITestData testData) {
            var audiometry = testData.Get<IAudiometryMeasurements>();
            return audiometry?.SpeechAudiometries?.Any() == false && audiometry.HasFreiburgerAudiometry;
        }

        public static bool HasEmptiedQuickSinAudiometry(this ITestData testData) {
            var audiometry = testData.Get<IAudiometryMeasurements>();
            return audiometry?.QuickSinAudiometries?.Any() == false;
        }

        public static bool HasEmptiedSisiAudiometry(this ITestData testData) {
            var audiometry = testData.Get<IAudiometryMeasurements>();
            return audiometry?.SisiAudiometries?.Any() == false;
        }

        /// <summary>
        /// Same rule, applied to the reflex list of the impedance container.
        /// </summary>
        public static bool HasEmptiedReflexes(this ITestData testData) {
            var audiometry = testData.Get<IImpedanceMeasurements>();
            return audiometry?.Reflexes?.Any() == false;
        }

        /// <summary>
        /// Null when the test carries no audiometry container.
        /// </summary>
        public static DisplayTypeEnum? DisplayType(this ITestData testData) =>
            testData.Get<IAudiometryMeasurements>()?.DisplayType;
    }
}
