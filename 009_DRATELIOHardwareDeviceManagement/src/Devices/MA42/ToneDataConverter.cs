/*
 * Groups the session's tone points by test type, result ear and transducer, in order of first
 * appearance, and turns each group into one manual tone audiometry with a threshold per point. The
 * available frequencies and the display options come from the current settings, which Update can
 * replace. GetTestData adds the pure-tone averages, when there are any, to a record dated with the
 * session start; without tones and averages it returns the factory's null result.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class ToneDataConverter : DataConverterBase<PA.InterfaceTypes.ToneAudiometryMeasurementPoint>
    {
        /// <summary>
        /// Position i here pairs with position i of the air and bone enable arrays built in
        /// GetToneMeasurements, so their order and length must match; 1000 Hz sits at index 4.
        /// </summary>
        private static readonly int[] m_frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        public ToneDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.ToneAudiometryMeasurementPoint> AudiometryPoints => m_deviceSession.ToneAudiometryMeasurementPoints;

        /// <summary>
        /// The averages are optional: null averages, or averages without data, are left out of the
        /// record.
        /// </summary>
        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation, TD.Audiometry.PureToneAverages pureToneAverages)
        {
            // The measurements are materialized once, so the emptiness test and the builder see
            // the same items without running the iterator twice.
            TD.Audiometry.Tone[] toneMeasurements = GetToneMeasurements().ToArray();
            var hasPureToneAverages = pureToneAverages?.HasAnyData ?? false;
            // A record is still made when only averages exist, and its tone items are then empty.
            if (!toneMeasurements.Any() && !hasPureToneAverages)
                return TestDataFactory.GetNull();

            var testDataBuilder = CreateTestDataBuilder(deviceInformation);
            testDataBuilder.AddToneAudiometryItems(toneMeasurements);
            if (hasPureToneAverages)
            {
                // A copy, as the provider refills its averages with the next model.
                testDataBuilder.AddPureToneAverages(pureToneAverages.Copy());
            }
            return testDataBuilder.GetTestData();
        }

        private IEnumerable<TD.Audiometry.Tone> GetToneMeasurements()
        {
            // The settings are read when enumeration starts, not when the iterator is created.
            var tone = m_deviceSettings.Tone;
            // The 1000 Hz slot is fixed to true, so that frequency is always offered for both air
            // and bone; with only 750 Hz disabled, the air list is 125, 250, 500, 1000, 1500 up to
            // 8000.
            var acEnabled = new[] { tone.IsFrequencyEnabledAC125Hz, tone.IsFrequencyEnabledAC250Hz, tone.IsFrequencyEnabledAC500Hz, tone.IsFrequencyEnabledAC750Hz, true,
                tone.IsFrequencyEnabledAC1500Hz, tone.IsFrequencyEnabledAC2000Hz, tone.IsFrequencyEnabledAC3000Hz, tone.IsFrequencyEnabledAC4000Hz, tone.IsFrequencyEnabledAC6000Hz, tone.IsFrequencyEnabledAC8000Hz };
            var bcEnabled = new[] { tone.IsFrequencyEnabledBC125Hz, tone.IsFrequencyEnabledBC250Hz, tone.IsFrequencyEnabledBC500Hz, tone.IsFrequencyEnabledBC750Hz, true,
                tone.IsFrequencyEnabledBC1500Hz, tone.IsFrequencyEnabledBC2000Hz, tone.IsFrequencyEnabledBC3000Hz, tone.IsFrequencyEnabledBC4000Hz, tone.IsFrequencyEnabledBC6000Hz, tone.IsFrequencyEnabledBC8000Hz };

            // GroupBy keeps groups in the order of their first point, and points keep session
            // order within each group; the ear is keyed as it stands, while test type and
            // transducer are keyed by their values.
            foreach (var measurement in AudiometryPoints.GroupBy(x => (x.ToneTestType.Value, x.ResultEarSide, x.Transducer.Value)))
            {
                // The first point sets the group's type, ear and transducer, which the key makes
                // equal across the whole group.
                var first = measurement.First();
                // Condition is Aided only for the Aided test type; the masking signal comes from
                // the first masked point, or is Undefined when none is masked, and an unmasked
                // point's masked intensity stays null.
                yield return new TD.Audiometry.Tone
                {
                    MeasurementType = first.ToneTestType.ToSubMeasurementType(),
                    Condition = first.ToneTestType == PA.InterfaceTypes.ToneTestType.Aided ? ConditionEnum.Aided : ConditionEnum.Unaided,
                    EarSide = first.ResultEarSide.ToEarSide(),
                    ConductionTypes = first.Transducer.ToConductionType(),
                    Transducer = m_deviceInformationModel.ToTransducerType(first.Transducer),
                    SignalTypeMasking = measurement.FirstOrDefault(point => point.IsMasked)?.MaskingSignal.ToInputType() ?? InputTypesEnum.Undefined,
                    ThresholdMethod = ThresholdMethodEnum.Manual,
                    SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
                    DisplayType = tone.DisplayMode.ToDisplayTypeEnum(),
                    BoneLineStyle = tone.BoneLineStyle.ToBcLineStyle(),
                    ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged(),
                    AvailableAirFrequencies = m_frequencies.Where((f, i) => acEnabled[i]).ToArray(),
                    AvailableBoneFrequencies = m_frequencies.Where((f, i) => bcEnabled[i]).ToArray(),
                    Thresholds = measurement.Select(point => new TD.Audiometry.Threshold
                    {
                        Frequency = point.Frequency,
                        Intensity = point.Level,
                        IntensityMasked = point.IsMasked ? point.MaskingLevel : (int?)null,
                        Status = point.IsPositiveResponse ? ToneAudiometryStatus.Heard : ToneAudiometryStatus.NotHeard,
                        SignalType = point.ToneSignalType.ToInputType(point.Signal),
                        PresentationType = point.ToneSignalType.ToPulseType(),
                    }).ToArray(),
                };
            }
        }
    }
}
