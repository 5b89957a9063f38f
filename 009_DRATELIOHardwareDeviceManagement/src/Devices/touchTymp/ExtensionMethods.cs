/*
 * Maps enumerations and records from the device's session database onto the application's
 * test-data types. Small switch-based converters translate single device values, and most of them
 * send unlisted or null input to an Unknown, null or default member rather than throwing. Type
 * classifies a DBSession by which test list it holds, and GetProbeFrequencies relies on that
 * classification. Distinct splits a session so that each yielded session carries one kind of
 * measurement. The two AddDbSession overloads pass a session's impedance or audiometry tests
 * through per-test Convert methods into a TestDataBuilder, and return the same builder so that
 * calls can be chained.
 */
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using Dratelio.Common.Communication;
using Dratelio.Rome;
using Dratelio.Rome.Audiometry;
using Dratelio.Rome.Impedance;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ReflexPulseType = ZALNERO.Common.GeneralHardware.Impedance.ReflexPulseType;
using ReflexStimulusType = ZALNERO.Common.GeneralHardware.Impedance.ReflexStimulusType;
using StimulusType = DRATELIO.Common.TestData.Enums.StimulusType;

namespace DRATELIO.Hardware.DeviceManagement.Devices.touchTymp
{
    /// <summary>
    /// Every method is a static extension method, so converters are called directly on device
    /// values, e.g. side.ToTestDataEarSide().
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Only Left and Right are carried over; any other ear side value becomes Unknown.
        /// </summary>
        public static Common.TestData.Enums.EarSide ToTestDataEarSide(this AppLibEnum<Dratelio.Rome.EarSide> romeEarSideEnum)
        {
            var eatSide = (Dratelio.Rome.EarSide)romeEarSideEnum;
            switch (eatSide)
            {
                case Dratelio.Rome.EarSide.Left:
                    return Common.TestData.Enums.EarSide.Left;
                case Dratelio.Rome.EarSide.Right:
                    return Common.TestData.Enums.EarSide.Right;
                default:
                    return Common.TestData.Enums.EarSide.Unknown;
            }
        }

        /// <summary>
        /// Air conductor maps to AC and bone conductor to BC; every other transducer value, not
        /// only a placebo one, becomes Placebo.
        /// </summary>
        public static ConductionTypes ToTestDataConductionTypes(this AppLibEnum<SimpleOutputTransducer> romeTransducer)
        {
            var transducer = (SimpleOutputTransducer)romeTransducer;
            switch (transducer)
            {
                case SimpleOutputTransducer.AirConductor:
                    return ConductionTypes.AC;
                case SimpleOutputTransducer.BoneConductor:
                    return ConductionTypes.BC;
                default:
                    return ConductionTypes.Placebo;
            }
        }

        /// <summary>
        /// Groups signal kinds by whether they pulse: Steady and Warble give Continuous, Pulse and
        /// PulseAndWarble give Pulse, and anything else gives Unknown.
        /// </summary>
        public static InputTypesEnum ToTestDataSignalType(this AppLibEnum<SimpleSignalType> romeSimpleSignalType)
        {
            var simpleSignalType = (SimpleSignalType)romeSimpleSignalType;
            switch (simpleSignalType)
            {
                case SimpleSignalType.Steady:
                case SimpleSignalType.Warble:
                    return InputTypesEnum.Continuous;
                case SimpleSignalType.Pulse:
                case SimpleSignalType.PulseAndWarble:
                    return InputTypesEnum.Pulse;
                default:
                    return InputTypesEnum.Unknown;
            }
        }

        /// <summary>
        /// A null argument matches no case and falls to the default branch, as does any masking
        /// type other than narrow-band or white noise; that branch returns the integer -1 cast to
        /// InputTypesEnum.
        /// </summary>
        public static InputTypesEnum ToMaskingType(this AppLibEnum<SimpleMaskingType>? romeSimpleMaskingType)
        {
            switch (romeSimpleMaskingType?.Value)
            {
                case SimpleMaskingType.NarrowBandNoise:
                    return InputTypesEnum.NarrowNoise;
                case SimpleMaskingType.WhiteNoise:
                    return InputTypesEnum.WhiteNoise;
                default:
                    return (InputTypesEnum) (-1);
            }
        }

        /// <summary>
        /// Groups signal kinds by whether they warble: Steady and Pulse give PureTone, Warble and
        /// PulseAndWarble give Warble; an unlisted signal yields null rather than a member.
        /// </summary>
        public static PulseTypeEnum? ToTestDataPulseTypeEnum(this AppLibEnum<SimpleSignalType> romeSimpleSignalType)
        {
            var simpleSignalType = (SimpleSignalType)romeSimpleSignalType;
            switch (simpleSignalType)
            {
                case SimpleSignalType.Pulse:
                case SimpleSignalType.Steady:
                    return PulseTypeEnum.PureTone;
                case SimpleSignalType.PulseAndWarble:
                case SimpleSignalType.Warble:
                    return PulseTypeEnum.Warble;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only an explicit Response or NoResponse is kept; any other patient response becomes
        /// Unknown.
        /// </summary>
        public static ToneAudiometryStatus ToTestDataStatus(this AppLibEnum<PatientResponse> romPatientResponse)
        {
            var patientResponse = (PatientResponse)romPatientResponse;
            switch (patientResponse)
            {
                case PatientResponse.Response:
                    return ToneAudiometryStatus.Response;
                case PatientResponse.NoResponse:
                    return ToneAudiometryStatus.NoResponse;
                default:
                    return ToneAudiometryStatus.Unknown;
            }
        }

        /// <summary>
        /// A null box gives null instead of throwing. Volumes are read in microlitres and divided
        /// by 1000d, and the d suffix keeps the division floating-point even if the stored values
        /// are integers, so 1500 becomes 1.5. Pressures are copied without scaling.
        /// </summary>
        public static NormativeBox ToTestDataNormativeBox(this Dratelio.Rome.DBNormativeBox romeNormativeBox)
        {
            if (romeNormativeBox != null)
            {
                return new NormativeBox
                {
                    MaxPressure = romeNormativeBox.MaximumPressure,
                    MaxVolume = romeNormativeBox.MaximumVolumeInMicroLiter / 1000d,
                    MinPressure = romeNormativeBox.MinimumPressure,
                    MinVolume = romeNormativeBox.MinimumVolumeInMicroLiter / 1000d
                };
            }

            return null;
        }

        /// <summary>
        /// A plain two-way mapping: true gives NoErrors and false gives Fail, with no intermediate
        /// status.
        /// </summary>
        public static MeasurementStatus ToTestDataMeasurementStatus(this bool romeMeasurementStatus)
        {
            return romeMeasurementStatus ? MeasurementStatus.NoErrors : MeasurementStatus.Fail;
        }

        /// <summary>
        /// Tests the underlying integer rather than a named member: 0 gives Ipsilateral, and every
        /// other value gives Contralateral.
        /// </summary>
        public static ReflexMode ToTestDataReflexMode(this SimpleOutputType romeOutputType)
        {
            return (int) romeOutputType == 0 ? ReflexMode.Ipsilateral : ReflexMode.Contralateral;
        }

        /// <summary>
        /// Short500Hz and Short1kHz are listed but share the default branch, so they and any
        /// unlisted stimulus become None.
        /// </summary>
        public static StimulusType ToTestDataStimulusType(this ReflexStimulusType romeStimulusType)
        {
            switch (romeStimulusType)
            {
                case ReflexStimulusType.Tone:
                    return StimulusType.Tone;
                case ReflexStimulusType.WidebandNoise:
                    return StimulusType.WBN;
                case ReflexStimulusType.NarrowBandNoise:
                    return StimulusType.NBN;
                case ReflexStimulusType.NarrowBandNoiseWithDecay:
                    return StimulusType.NBNWithDecay;
                case ReflexStimulusType.Short500Hz:
                case ReflexStimulusType.Short1kHz:
                default:
                    return StimulusType.None;
            }
        }

        /// <summary>
        /// A null argument or any pulse type other than normal or chirp yields null, leaving the
        /// caller without a pulse type.
        /// </summary>
        public static Common.TestData.Enums.ReflexPulseType? ToTestDataReflexPulseType(this AppLibEnum<ReflexPulseType>? romePulseType)
        {
            switch (romePulseType?.Value)
            {
                case ReflexPulseType.NormalPulse:
                    return Common.TestData.Enums.ReflexPulseType.Normal;
                case ReflexPulseType.ChirpPulse:
                    return Common.TestData.Enums.ReflexPulseType.Chirp;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts the rome display-mode to the display-mode used by the testdata namespace.
        /// </summary>
        /// <param name="romeAudiometryDisplayEnum">An enum from the rome namespace used to describe how the audiometry results should be displayed.</param>
        /// <returns>The corresponding DisplayTypeEnum value for a given AudiometryDisplayEnum</returns>
        public static DisplayTypeEnum ToTestDataDisplayType(this AppLibEnum<AudiometryDisplayType>? romeAudiometryDisplayEnum)
        {
            // A null argument and any unlisted display type both fall to Textual.
            switch (romeAudiometryDisplayEnum?.Value)
            {
                case AudiometryDisplayType.Table:
                    return DisplayTypeEnum.Table;
                case AudiometryDisplayType.OneGraph:
                    return DisplayTypeEnum.OneGraph;
                case AudiometryDisplayType.TwoGraphs:
                    return DisplayTypeEnum.TwoGraphs;
                default:
                    return DisplayTypeEnum.Textual;
            }
        }

        /// <summary>
        /// Converts the rome line-style to the BCLineStyleEnum used by the testdata namespace.
        /// </summary>
        /// <param name="romeBoneLineStyleEnum">An enum value from the rome namespace.</param>
        /// <returns>An enum value from the testdata namespace.</returns>
        public static BCLineStyleEnum ToTestDataBcLineStyleType(this AppLibEnum<BoneLineStyle>? romeBoneLineStyleEnum)
        {
            // A null argument and any unlisted line style both become Unknown.
            switch (romeBoneLineStyleEnum?.Value)
            {
                case BoneLineStyle.Dashed:
                    return BCLineStyleEnum.Dashed;
                case BoneLineStyle.Solid:
                    return BCLineStyleEnum.Solid;
                case BoneLineStyle.NoLine:
                    return BCLineStyleEnum.NoLine;
                default:
                    return BCLineStyleEnum.Unknown;
            }
        }

        /// <summary>
        /// Converts the rome <see cref="SymbolSet"/> to the <see cref="AudiogramSymbolSetEnum"/> used by the testdata namespace.
        /// </summary>
        /// <param name="romeSymbolSetEnum">The rome symbol-type.</param>
        /// <returns>The audiogram symbol-type from the testdata namespace.</returns>
        public static AudiogramSymbolSetEnum ToAudiogramSymbolSet(this AppLibEnum<SymbolSet>? romeSymbolSetEnum)
        {
            // International maps to UserDefined rather than to a member of the same name. A null
            // argument and any unlisted set fall to SymbolSetAmerican.
            switch (romeSymbolSetEnum?.Value)
            {
                case SymbolSet.International:
                    return AudiogramSymbolSetEnum.UserDefined;
                case SymbolSet.UK:
                    return AudiogramSymbolSetEnum.BritishSociety;
                case SymbolSet.Australia:
                    return AudiogramSymbolSetEnum.SymbolSetAustralian;
                case SymbolSet.HongKong:
                    return AudiogramSymbolSetEnum.SymbolSetHongKong;
                default:
                    return AudiogramSymbolSetEnum.SymbolSetAmerican;
            }
        }

        /// <summary>
        /// Null is handled like Automatic and gives 600; Slow gives 150, Medium 250 and High 400.
        /// Unlike the other converters, a non-null value outside these four throws
        /// ArgumentOutOfRangeException instead of falling back to a default.
        /// </summary>
        public static int ToPumpSpeed(this AppLibEnum<PumpSpeed>? romePumpSpeedEnum)
        {
            switch (romePumpSpeedEnum?.Value)
            {
                case null:
                case PumpSpeed.Automatic: return 600;
                case PumpSpeed.Slow: return 150;
                case PumpSpeed.Medium: return 250;
                case PumpSpeed.High: return 400;
                default: throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// Checks the test lists in a fixed priority, and the first non-empty list wins, so a
        /// session with both tympanometry and reflex decay tests reports a tympanometry type. For a
        /// null session or a null list, the comparison 0 &lt; null is false, so that check is
        /// skipped and the method can reach None.
        /// </summary>
        internal static MeasurementType Type(this DBSession session)
        {
            if (0 < session?.ReflexTests?.Count)
            {
                return MeasurementType.TympanometryAndReflex;
            }
            if (0 < session?.TympanometryTests?.Count)
            {
                // A session with tympanometry tests but no reflex tests still reports
                // TympanometryAndReflex when the first test's own MeasurementType says so; only
                // element 0 is consulted.
                return MeasurementType.TympanometryAndReflex == session.TympanometryTests[0].MeasurementType ? MeasurementType.TympanometryAndReflex : MeasurementType.Tympanometry;
            }
            if (0 < session?.ReflexDecayTests?.Count)
            {
                return MeasurementType.ReflexDecay;
            }
            if (0 < session?.ETFPerforatedTests?.Count)
            {
                return MeasurementType.ETFPerforated;
            }
            if (0 < session?.ETFIntactTests?.Count)
            {
                return MeasurementType.ETFIntact;
            }
            // Audiometry needs only a non-null list, so an empty list still counts here, unlike
            // the Count checks above.
            if (session?.AudiometryTests != null)
            {
                return MeasurementType.Audiometry;
            }

            return MeasurementType.None;
        }

        /// <summary>
        /// Checks if a feature is supported
        /// </summary>
        public static bool IsSupported(this AppLibEnum<FeatureStatus> featureStatus)
        {
            // Enabled and Upgraded count as supported; every other status returns false.
            var status = (FeatureStatus)featureStatus;
            switch (status)
            {
                case FeatureStatus.Enabled:
                case FeatureStatus.Upgraded:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is first enumerated, including the
        /// Type call and the throws. The list read depends on Type, so a session holding several
        /// kinds returns only the frequencies of the highest-priority kind. A null, empty or
        /// audiometry-only session throws InvalidEnumArgumentException when enumerated.
        /// </summary>
        internal static IEnumerable<int> GetProbeFrequencies(this DBSession session)
        {
            var type = session.Type();
            switch (type)
            {
                case MeasurementType.Tympanometry:
                case MeasurementType.TympanometryAndReflex:
                    foreach (var tymp in session.TympanometryTests)
                    {
                        yield return tymp.ProbeFrequency;
                    }
                    break;
                case MeasurementType.ReflexDecay:
                    foreach (var dr in session.ReflexDecayTests)
                    {
                        yield return dr.ProbeFrequency;
                    }
                    break;
                case MeasurementType.ETFIntact:
                    foreach (var etf1 in session.ETFIntactTests)
                    {
                        yield return etf1.ProbeFrequency;
                    }
                    break;
                case MeasurementType.ETFPerforated:
                    foreach (var etf2 in session.ETFPerforatedTests)
                    {
                        yield return etf2.ProbeFrequency;
                    }
                    break;
                case MeasurementType.None:
                case MeasurementType.Audiometry:
                    throw new InvalidEnumArgumentException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Yields the session itself when it holds reflex, tympanometry, reflex decay or audiometry
        /// tests, and stops at the first match. Otherwise it yields up to two new sessions, one
        /// holding only the ETF intact tests and one holding only the ETF perforated tests. Each
        /// new session copies only StartDate, so Type classifies it as a single ETF kind. A null
        /// session, or one whose lists are all empty, yields nothing.
        /// </summary>
        internal static IEnumerable<DBSession> Distinct(this DBSession session)
        {
            if (0 < session?.ReflexTests?.Count)
            {
                yield return session;
                yield break;
            }
            if (0 < session?.TympanometryTests?.Count)
            {
                yield return session;
                yield break;
            }
            if (0 < session?.ReflexDecayTests?.Count)
            {
                yield return session;
                yield break;
            }
            if (0 < session?.AudiometryTests?.Count)
            {
                yield return session;
                yield break;
            }
            if (0 < session?.ETFIntactTests?.Count)
            {
                yield return new DBSession
                {
                    StartDate = session.StartDate,
                    ETFIntactTests = session.ETFIntactTests
                };
            }
            if (0 < session?.ETFPerforatedTests?.Count)
            {
                yield return new DBSession
                {
                    StartDate = session.StartDate,
                    ETFPerforatedTests = session.ETFPerforatedTests
                };
            }
        }

        /// <summary>
        /// Gets the TestData namespace transducer type from the rome namespace transducer type.
        /// </summary>
        /// <param name="transducerTypeEnum">The transducer type of the rome namespace.</param>
        /// <returns>Transducer type of the testdata namespace</returns>
        public static TransducerType GetTransducerType(this AppLibEnum<ZALNERO.Common.GeneralHardware.Audiometer.Calibration.TransducerType> transducerTypeEnum)
        {
            // Maps by member name: the source value's ToString name is parsed into the target
            // enum, so both enums must share their member names. Enum.Parse throws
            // ArgumentException when the name is not found.
            var romeTransducer = (ZALNERO.Common.GeneralHardware.Audiometer.Calibration.TransducerType)transducerTypeEnum;
            return (TransducerType)Enum.Parse(typeof(TransducerType), romeTransducer.ToString());
        }


        /// <summary>
        /// Add the contents of one or more database sessions to a test-data-builder.
        /// </summary>
        /// <param name="builder">The builder used to construct the test-data-packet</param>
        /// <param name="session">The database session from which the impedance measurement shall be added</param>
        public static TestDataBuilder<IImpedanceMeasurements> AddDbSession(
            this TestDataBuilder<IImpedanceMeasurements> builder,
            DBSession session,
            Dratelio.Rome.Settings settings)
        {
            // Each test kind is handled independently, so a session holding several kinds adds
            // items for all of them. Null entries are filtered out before conversion, so they
            // never reach the Convert methods.
            if (session.TympanometryTests != null && 0 < session.TympanometryTests.Count)
            {
                var tympanogramItems = new List<Tympanogram>();
                tympanogramItems.AddRange(session.TympanometryTests
                    .Where(deviceTymp => deviceTymp != null)
                    .Select(deviceTymp => deviceTymp.ConvertTympanogram(settings)));
                builder.AddTympanogramItems(tympanogramItems.ToArray());
            }
            // Only null is checked here, so an empty reflex list still calls AddReflexItems, with
            // an empty array.
            if (session.ReflexTests != null)
            {
                var reflexItems = new List<Reflex>();
                reflexItems.AddRange((session.ReflexTests)
                    .Where(deviceReflex => deviceReflex != null)
                    .Select(deviceReflex => deviceReflex.ConvertReflex(settings)));
                builder.AddReflexItems(reflexItems.ToArray());
            }
            if (session.ReflexDecayTests != null && 0 < session.ReflexDecayTests.Count)
            {
                var reflexDecayItems = new List<ReflexDecay>();
                reflexDecayItems.AddRange(session.ReflexDecayTests
                    .Where(deviceDecay => deviceDecay != null)
                    .Select(deviceDecay => deviceDecay.ConvertReflexDecay(settings)));
                builder.AddReflexDecayItems(reflexDecayItems.ToArray());
            }
            if (session.ETFIntactTests != null && 0 < session.ETFIntactTests.Count)
            {
                var etf1Items = new List<ETF1>();
                etf1Items.AddRange(session.ETFIntactTests
                    .Where(deviceEtf1 => deviceEtf1 != null)
                    .Select(deviceEtf1 => deviceEtf1.ConvertETFIntact(settings)));
                builder.AddETF1Items(etf1Items.ToArray());
            }
            if (session.ETFPerforatedTests != null && 0 < session.ETFPerforatedTests.Count)
            {
                var etf2Items = new List<ETF2>();
                etf2Items.AddRange(session.ETFPerforatedTests
                    .Where(deviceEtf2 => deviceEtf2 != null)
                    .Select(deviceEtf2 => deviceEtf2.ConvertETFPerforated(settings)));
                builder.AddETF2Items(etf2Items.ToArray());
            }
            return builder;
        }


        /// <summary>
        /// Add the measurements of a database session to a test-data-builder.
        /// </summary>
        /// <param name="builder">The builder used to construct the test-data-packets.</param>
        /// <param name="session">The database session from which the audiometry measurements shall be added.</param>
        public static TestDataBuilder<IAudiometryMeasurements> AddDbSession(
            this TestDataBuilder<IAudiometryMeasurements> builder,
            DBSession session,
            Dratelio.Rome.Settings settings)
        {
            // The whole test array is converted at once, adding pure-tone averages first and then
            // tone audiometry items. A null or empty list makes no builder call.
            if (session.AudiometryTests != null && 0 < session.AudiometryTests.Count)
            {
                builder.AddPureToneAverages(session.AudiometryTests.ToArray().ConvertPureToneAverages(settings));
                builder.AddToneAudiometryItems(session.AudiometryTests.ToArray().ConvertToneAudiometryMeasurements(settings));
            }
            return builder;
        }

        /// <summary>
        /// A null argument stays null. Otherwise the result says whether the wrapped value equals
        /// trueValue: a value equal to trueValue gives true, and any other member gives false.
        /// </summary>
        public static bool? ToNullableBool<T>(this AppLibEnum<T>? appLibEnum, T trueValue) where T : struct
        {
            return appLibEnum.HasValue ? appLibEnum.Value == trueValue : default(bool?);
        }
    }
}
