/*
 * Maps the audiometer's product, device information, settings, screens and measurement values
 * onto what the application uses: licences and name of the product, calibrated transducers,
 * test-data enums, the pure-tone averages for the configured calculation method and the Freiburger
 * SRTs with the indices of the speech points they were taken from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dratelio.Common.Communication;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

using PA = Dratelio.Paris;
using PT = Dratelio.Paris.InterfaceTypes;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    /// <summary>
    /// The mappings send device values that they do not list to a fallback member instead of
    /// failing; only IsTestScreen throws, and only for an undefined screen.
    /// </summary>
    internal static class ExtensionMethods
    {
        #region product

        /// <summary>
        /// Only the MA52 marketing name gives "MA 52"; every other product is named "MA 42".
        /// </summary>
        internal static string GetDeviceName(this PA.IProduct product) =>
            product.MarketingName == PT.MarketingName.MA52 ? "MA 52" : "MA 42";

        /// <summary>
        /// The feature status is judged by the provider's IsLicensed, and the high-frequency check
        /// below works the same way.
        /// </summary>
        internal static bool GetIsPcConnectionLicensed(this PA.IProduct product) => PT.FeatureStatusExtensions.IsLicensed(product.PcConnection);

        internal static bool GetIsHighFrequencyLicensed(this PA.IProduct product) => PT.FeatureStatusExtensions.IsLicensed(product.HighFrequency);

        #endregion

        #region device information

        /// <summary>
        /// Selects the speaker outputs flagged as calibrated; the sound-field, binaural and aided
        /// checks below all build on this filter.
        /// </summary>
        private static IEnumerable<PT.TransducerCalibration> CalibratedSpeakers(this PT.DeviceInformationModel deviceInformationModel) =>
            deviceInformationModel.Transducers.Where(t => t.Transducer == PT.Transducer.Speaker && t.IsCalibrated);

        /// <summary>
        /// A single calibrated speaker is enough for this check to be true.
        /// </summary>
        internal static bool HasAnyCalibratedSoundFieldSpeaker(this PT.DeviceInformationModel deviceInformationModel) =>
            deviceInformationModel.CalibratedSpeakers().Any();

        /// <summary>
        /// Binaural results are taken in the sound field with a speaker for each ear.
        /// </summary>
        internal static bool SupportsBinaural(this PT.DeviceInformationModel deviceInformationModel) =>
            deviceInformationModel.CalibratedSpeakers().Count() > 1;

        /// <summary>
        /// Aided results are taken in the sound field, with the hearing aids worn.
        /// </summary>
        internal static bool SupportsAided(this PT.DeviceInformationModel deviceInformationModel) =>
            deviceInformationModel.HasAnyCalibratedSoundFieldSpeaker();

        /// <summary>
        /// The model of the transducer connected to the given output; Undefined when the device
        /// names none or a model the test data does not know.
        /// </summary>
        internal static TransducerType ToTransducerType(this PT.DeviceInformationModel deviceInformationModel, AppLibEnum<PT.Transducer> transducer)
        {
            // A null model gives a null calibration and so Undefined; when several calibrations
            // name the output, only the first one counts.
            var calibration = deviceInformationModel?.Transducers.FirstOrDefault(t => t.Transducer == transducer);
            // The device's transducer model is matched by its name against the test-data enum, so
            // a model is recognized only when both enums spell it the same way.
            return calibration != null && Enum.TryParse(calibration.TransducerType.ToString(), out TransducerType transducerType)
                ? transducerType
                : TransducerType.Undefined;
        }

        /// <summary>
        /// Only the right-ear transducer of the point is looked up.
        /// </summary>
        internal static TransducerType ToTransducerType(this PT.DeviceInformationModel deviceInformationModel, PT.AblbMeasurementPoint point) =>
            deviceInformationModel.ToTransducerType(point.RightEarTransducer);

        #endregion

        #region settings and screens

        /// <summary>
        /// Every symbol set without its own case falls back to Standard, as the audiometer of the
        /// other device family does.
        /// </summary>
        internal static AudiogramSymbolSetEnum ToAudiogramSymbolSet(this AppLibEnum<PT.SymbolSet> symbolSet)
        {
            switch (symbolSet.Value)
            {
                case PT.SymbolSet.Japan:
                    return AudiogramSymbolSetEnum.Japan;
                case PT.SymbolSet.UK:
                    return AudiogramSymbolSetEnum.UK;
                case PT.SymbolSet.Australia:
                    return AudiogramSymbolSetEnum.Australia;
                case PT.SymbolSet.HongKong:
                    return AudiogramSymbolSetEnum.HongKong;
                default:
                    return AudiogramSymbolSetEnum.Standard;
            }
        }

        /// <summary>
        /// Every mode other than OneAudiogram becomes TwoAudiograms.
        /// </summary>
        internal static DisplayTypeEnum ToDisplayTypeEnum(this AppLibEnum<PT.ToneAudiometryDisplayMode> displayMode) =>
            displayMode == PT.ToneAudiometryDisplayMode.OneAudiogram ? DisplayTypeEnum.OneAudiogram : DisplayTypeEnum.TwoAudiograms;

        /// <summary>
        /// Every mode other than Table becomes Graph.
        /// </summary>
        internal static DisplayTypeEnum ToDisplayTypeEnum(this AppLibEnum<PT.SpeechAudiometryDisplayMode> displayMode) =>
            displayMode == PT.SpeechAudiometryDisplayMode.Table ? DisplayTypeEnum.Table : DisplayTypeEnum.Graph;

        /// <summary>
        /// Every line style other than Dashed and NoLine becomes Solid.
        /// </summary>
        internal static BCLineStyleEnum ToBcLineStyle(this AppLibEnum<PT.BoneLineStyle> boneLineStyle)
        {
            switch (boneLineStyle.Value)
            {
                case PT.BoneLineStyle.Dashed:
                    return BCLineStyleEnum.Dashed;
                case PT.BoneLineStyle.NoLine:
                    return BCLineStyleEnum.NoLine;
                default:
                    return BCLineStyleEnum.Solid;
            }
        }

        /// <summary>
        /// Every unit other than SPL becomes HL.
        /// </summary>
        internal static LevelUnit ToLevelUnit(this AppLibEnum<PT.AudiometryLevelUnit> levelUnit) =>
            levelUnit == PT.AudiometryLevelUnit.SPL ? LevelUnit.SPL : LevelUnit.HL;

        /// <summary>
        /// True only when the default ear side of channel 1 has the underlying value 1; for any
        /// other value the ear sides are shown as they are.
        /// </summary>
        internal static bool ShowsEarSidesInterchanged(this PA.ISettings settings) => 1 == (int)settings.Basic.Channel1DefaultEarSide.Value;

        /// <summary>
        /// A test screen is the screen of an audiometry test; a screen the device does not define
        /// throws InvalidEnumArgumentException.
        /// </summary>
        internal static bool IsTestScreen(this PT.Screen screen)
        {
            // The check has to come first, because an undefined screen maps to no test type and
            // would otherwise quietly return false.
            if (!Enum.IsDefined(typeof(PT.Screen), screen))
            {
                throw new InvalidEnumArgumentException(nameof(screen), (int)screen, typeof(PT.Screen));
            }

            // True as soon as any test type's screen equals the given screen.
            return Enum.GetValues(typeof(PT.AudiometryTestType)).Cast<PT.AudiometryTestType>().Any(t => PT.AudiometryTestTypeExtensions.ToScreen(t) == screen);
        }

        /// <summary>
        /// The test shown on the screen; QuickSin, the provider's default, for a screen of no test.
        /// </summary>
        internal static PT.AudiometryTestType GetAudiometryTestType(this PT.Screen screen) =>
            Enum.GetValues(typeof(PT.AudiometryTestType)).Cast<PT.AudiometryTestType>()
                .Where(t => PT.AudiometryTestTypeExtensions.ToScreen(t) == screen)
                .DefaultIfEmpty(PT.AudiometryTestType.QuickSin)
                .First();

        #endregion

        #region measurement values

        /// <summary>
        /// Unwraps the value and uses the plain-enum overload below, so both overloads map the
        /// values the same way.
        /// </summary>
        internal static EarSide ToEarSide(this AppLibEnum<PT.ResultEarSide> resultEarSide) => resultEarSide.Value.ToEarSide();

        internal static EarSide ToEarSide(this PT.ResultEarSide resultEarSide)
        {
            // Every value other than Left and Right, and not only a real binaural one, becomes
            // Binaural.
            switch (resultEarSide)
            {
                case PT.ResultEarSide.Left:
                    return EarSide.Left;
                case PT.ResultEarSide.Right:
                    return EarSide.Right;
                default:
                    return EarSide.Binaural;
            }
        }

        internal static ConductionTypes ToConductionType(this AppLibEnum<PT.Transducer> transducer)
        {
            // Both insert outputs, including the masking insert, become IP; every output without a
            // case becomes None.
            switch (transducer.Value)
            {
                case PT.Transducer.Phone:
                    return ConductionTypes.AC;
                case PT.Transducer.Insert:
                case PT.Transducer.InsertMasking:
                    return ConductionTypes.IP;
                case PT.Transducer.Bone:
                    return ConductionTypes.BC;
                case PT.Transducer.Speaker:
                    return ConductionTypes.FF;
                default:
                    return ConductionTypes.None;
            }
        }

        internal static InputTypesEnum ToInputType(this AppLibEnum<PT.Signal> signal)
        {
            // Every signal without its own case becomes Undefined.
            switch (signal.Value)
            {
                case PT.Signal.Tone:
                    return InputTypesEnum.Tone;
                case PT.Signal.NarrowBandNoise:
                    return InputTypesEnum.NB;
                case PT.Signal.WhiteNoise:
                    return InputTypesEnum.WN;
                case PT.Signal.SpeechNoise:
                    return InputTypesEnum.SN;
                case PT.Signal.Microphone:
                    return InputTypesEnum.MIC;
                case PT.Signal.Auxiliary1:
                    return InputTypesEnum.Aux1;
                case PT.Signal.Auxiliary2:
                    return InputTypesEnum.Aux2;
                case PT.Signal.WaveFilePrimary:
                    return InputTypesEnum.Wavefile1;
                case PT.Signal.WaveFileSecondary:
                    return InputTypesEnum.Wavefile2;
                case PT.Signal.PediatricNoise:
                    return InputTypesEnum.PediatricNoise;
                default:
                    return InputTypesEnum.Undefined;
            }
        }

        internal static SubMeasurementTypesEnum ToSubMeasurementType(this AppLibEnum<PT.ToneTestType> toneTestType)
        {
            // Every tone test other than MCL and UCL counts as a threshold, HL.
            switch (toneTestType.Value)
            {
                case PT.ToneTestType.MCL:
                    return SubMeasurementTypesEnum.MCL;
                case PT.ToneTestType.UCL:
                    return SubMeasurementTypesEnum.UCL;
                default:
                    return SubMeasurementTypesEnum.HL;
            }
        }

        /// <summary>
        /// A warbled tone is a warble tone; any other signal is taken as it is.
        /// </summary>
        internal static InputTypesEnum ToInputType(this AppLibEnum<PT.ToneSignalType> toneSignalType, AppLibEnum<PT.Signal> signal) =>
            PT.Signal.Tone == signal && ((PT.ToneSignalType)toneSignalType).HasFlag(PT.ToneSignalType.Warble) ? InputTypesEnum.WarbleTone : signal.ToInputType();

        /// <summary>
        /// Only the Pulse flag is checked, so a signal flagged Warble and Pulse gives a warble tone
        /// in the overload above and Multi here.
        /// </summary>
        internal static PulseTypeEnum ToPulseType(this AppLibEnum<PT.ToneSignalType> toneSignalType) =>
            ((PT.ToneSignalType)toneSignalType).HasFlag(PT.ToneSignalType.Pulse) ? PulseTypeEnum.Multi : PulseTypeEnum.Continuous;

        /// <summary>
        /// Builds a new object from the seven listed members, so setting a member on the result
        /// leaves the source object unchanged.
        /// </summary>
        internal static PureToneAverages Copy(this PureToneAverages pureToneAverages) => new PureToneAverages
        {
            PhoneLeft = pureToneAverages.PhoneLeft,
            PhoneRight = pureToneAverages.PhoneRight,
            InsertPhoneLeft = pureToneAverages.InsertPhoneLeft,
            InsertPhoneRight = pureToneAverages.InsertPhoneRight,
            BoneLeft = pureToneAverages.BoneLeft,
            BoneRight = pureToneAverages.BoneRight,
            IsCalculationExtended = pureToneAverages.IsCalculationExtended,
        };

        /// <summary>
        /// Aided and unaided variants map to the same sub-measurement; IsAided below keeps that
        /// distinction.
        /// </summary>
        internal static SubMeasurementTypesEnum ToSubMeasurementType(this AppLibEnum<PT.SpeechTestType> speechTestType)
        {
            switch (speechTestType.Value)
            {
                case PT.SpeechTestType.SRT:
                case PT.SpeechTestType.SrtAided:
                    return SubMeasurementTypesEnum.SRT;
                case PT.SpeechTestType.WRS:
                case PT.SpeechTestType.WrsAided:
                    return SubMeasurementTypesEnum.WRS;
                case PT.SpeechTestType.MCL:
                    return SubMeasurementTypesEnum.MCL;
                case PT.SpeechTestType.UCL:
                    return SubMeasurementTypesEnum.UCL;
                case PT.SpeechTestType.Numbers:
                case PT.SpeechTestType.NumbersAided:
                    return SubMeasurementTypesEnum.Numbers;
                case PT.SpeechTestType.Words:
                case PT.SpeechTestType.WordsAided:
                    return SubMeasurementTypesEnum.Words;
                default:
                    return SubMeasurementTypesEnum.Undefined;
            }
        }

        /// <summary>
        /// True only for the four aided variants; every other speech test counts as unaided.
        /// </summary>
        internal static bool IsAided(this AppLibEnum<PT.SpeechTestType> speechTestType) =>
            speechTestType == PT.SpeechTestType.SrtAided || speechTestType == PT.SpeechTestType.WrsAided ||
            speechTestType == PT.SpeechTestType.NumbersAided || speechTestType == PT.SpeechTestType.WordsAided;

        /// <summary>
        /// The averages of the configured calculation method, by transducer and ear; none without a
        /// model.
        /// </summary>
        internal static IEnumerable<KeyValuePair<(PT.Transducer, PT.EarSide), double>> GetPtas(this PT.PureToneAverageModel pureToneAverageModel, PA.ISettings settings)
        {
            // Without a model there are no averages at all, whatever the settings say.
            if (pureToneAverageModel == null)
            {
                return Enumerable.Empty<KeyValuePair<(PT.Transducer, PT.EarSide), double>>();
            }

            // With null settings the comparison is false, so the standard PTAs are used; only the
            // Extended method selects ExtendedPtas.
            return settings?.Tone.PtaCalculationMethod == PT.PtaCalculationMethod.Extended
                ? pureToneAverageModel.ExtendedPtas
                : pureToneAverageModel.PTAs.Select(pta => new KeyValuePair<(PT.Transducer, PT.EarSide), double>(pta.Key, pta.Value));
        }

        /// <summary>
        /// The SRT with the indices, in the session's Freiburger points, of the one or two points it
        /// was taken from.
        /// </summary>
        internal static FreiburgerSrt ToFreiburgerSrt(this PT.FreiburgerNumbersMeasurementPoint srt, List<PT.SpeechAudiometryMeasurementPoint> freiburgerPoints)
        {
            // Only the first two origin points are used; any further ones are ignored.
            var origin = srt.OriginPoints.FirstOrDefault();
            // Without a second origin point, every "Other" member of the result stays null.
            var other = srt.OriginPoints.Skip(1).FirstOrDefault();

            // For example, origin points found at positions 3 and 4 of freiburgerPoints give Index
            // 3 and OtherIndex 4; a point that is not in the list gives -1 from List.IndexOf, and
            // an SRT with no origin points keeps its own OriginIndex.
            return new FreiburgerSrt
            {
                LevelHL = srt.LevelHL,
                LevelSPL = srt.LevelSPL,
                SignalType = origin?.Signal.ToInputType() ?? InputTypesEnum.Undefined,
                MaskingLevelSPL = origin?.IsMasked == true ? origin.MaskingLevelSPL : (int?)null,
                TestName = origin?.TestName,
                TestGroupName = origin?.TestGroupName,
                Index = origin != null ? freiburgerPoints.IndexOf(origin) : srt.OriginIndex,
                OtherMaskingLevelSPL = other?.IsMasked == true ? other.MaskingLevelSPL : (int?)null,
                OtherTestName = other?.TestName,
                OtherTestGroupName = other?.TestGroupName,
                OtherIndex = other != null ? freiburgerPoints.IndexOf(other) : (int?)null,
            };
        }

        #endregion
    }
}
