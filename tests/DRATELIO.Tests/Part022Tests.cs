/*
 * Exercises the parts of the measurement view models that run without a UI. It checks which
 * properties a built record reports for tracking and which frequencies an audiometry device's
 * settings mark as available per conduction. It also checks which marker each audiogram symbol set
 * draws, how the DisplayOptions presets chain, how measured values are formatted, and that an
 * empty QuickSin page builds no ear pages. Each test builds its own record with TestDataBuilder:
 * it calls Initialize with the fixed creation time first, then adds items, then reads the record
 * back with GetTestData.
 */
using System;
using System.Globalization;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Class;
using Xunit;

namespace DRATELIO.Tests
{
    // Only the plain parts of the measurement view models run here: the view models themselves use WPF types.
    public class Part022Tests
    {
        /// <summary>
        /// A fixed creation time keeps the built records the same from run to run.
        /// </summary>
        private static readonly DateTimeOffset Created = new DateTimeOffset(2023, 6, 7, 9, 30, 0, TimeSpan.Zero);

        private static ITestData Impedance()
        {
            // The naming delegate ignores its argument and returns one constant name.
            var builder = new TestDataBuilder(_ => "Impedance");
            builder.Initialize<IImpedanceMeasurements>(Created).AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.touchTymp, SerialNumber = "T-1" });
            // Only the right tympanogram has curve data. The left has none, which the test below
            // expects to be tracked as an empty string instead of "x".
            builder.AddTympanogramItems(new[]
            {
                new Tympanogram { EarSide = EarSide.Right, Pressure = -50, ShowEarSidesInterchanged = false, XAxisData = new[] { -100.0, 0.0 }, YAxisData = new[] { 0.2, 0.7 } },
                new Tympanogram { EarSide = EarSide.Left, Pressure = -50, ShowEarSidesInterchanged = false }
            });
            builder.AddReflexItems(new[] { new Reflex { EarSide = EarSide.Right, Mode = ReflexMode.IPSI, StimulusType = StimulusType.Frequency, Frequency = 1000, Level = 95 } });
            return builder.GetTestData();
        }

        [Fact]
        public void ImpedanceTest_IsTrackedPerTympanogramAndReflex()
        {
            // The tracked pairs are keyed on their first item. ToDictionary throws on a duplicate
            // key, so this line also checks that the names are distinct.
            var properties = Impedance().GetTrackedProperties().ToDictionary(p => p.Item1, p => p.Item2);

            Assert.Equal("x", properties["Right Tympanometry pressure -50"]);
            Assert.Equal(string.Empty, properties["Left Tympanometry pressure -50"]);
            // The reflex entry is matched only by its ear prefix and by the frequency and level at
            // the start of its value.
            Assert.Contains(properties, p => p.Key.StartsWith("Right ") && p.Value.StartsWith("Freq:1000; Level:95;"));
        }

        [Fact]
        public void AudiometryTest_TracksThePureToneAveragesOfEachEar()
        {
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(Created).AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.MA28 });
            builder.AddToneAudiometryItems(new[]
            {
                new Tone
                {
                    EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, ThresholdMethod = ThresholdMethodEnum.Manual, ShowEarSidesInterchanged = false, DisplayType = DisplayTypeEnum.Screen, SymbolSet = AudiogramSymbolSetEnum.UK,
                    Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = 25, Status = ToneAudiometryStatus.Heard } }
                }
            });
            // Only right-ear averages are given: phone 25 and bone 15.
            builder.AddPureToneAverages(new PureToneAverages { PhoneRight = 25, BoneRight = 15 });

            var properties = builder.GetTestData().GetTrackedProperties().ToList();

            // The value is expected as two label:number parts joined by a bar, phone first then
            // bone, so 25 comes before 15.
            Assert.Matches(@"^[^|]*:25\|[^|]*:15$", properties.Single(p => p.Item1 == "RightPtas").Item2);
            // With no left averages set, no LeftPtas entry is expected at all, not even an empty
            // one.
            Assert.DoesNotContain(properties, p => p.Item1 == "LeftPtas");
        }

        [Fact]
        public void AudiometryTest_WithoutDeviceInformation_IsTracked()
        {
            // A tone record that carries no device information.
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(Created);
            builder.AddToneAudiometryItems(new[]
            {
                new Tone
                {
                    EarSide = EarSide.Left, ConductionTypes = ConductionTypes.AC, ThresholdMethod = ThresholdMethodEnum.Manual, ShowEarSidesInterchanged = false, DisplayType = DisplayTypeEnum.Screen, SymbolSet = AudiogramSymbolSetEnum.UK,
                    Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = 40, Status = ToneAudiometryStatus.Heard } }
                }
            });

            var properties = builder.GetTestData().GetTrackedProperties().ToList();

            // Even without a device, the high-frequency flag is still reported, as the string
            // False.
            Assert.Equal("False", properties.Single(p => p.Item1 == "IsHighFrequencySupported").Item2);
        }

        [Fact]
        public void ManualToneRecord_MarksTheFrequenciesOfEachConduction()
        {
            // Two ears as the devices write them: manual thresholds, air on the right, bone and insert phones on the left.
            Tone Tone(EarSide earSide, ConductionTypes conduction) => new Tone { EarSide = earSide, ConductionTypes = conduction, ThresholdMethod = ThresholdMethodEnum.Manual, AvailableAirFrequencies = new[] { 1000 }, AvailableBoneFrequencies = new[] { 2000 } };
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(Created).AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.MA28 });
            // One air record for the right ear, and bone and insert-phone records for the left.
            // Each lists 1000 as its only air frequency and 2000 as its only bone frequency.
            builder.AddToneAudiometryItems(new[] { Tone(EarSide.Right, ConductionTypes.AC), Tone(EarSide.Left, ConductionTypes.BC), Tone(EarSide.Left, ConductionTypes.IP) });

            // The settings view model that each ear's audiogram asks, as DeviceViewModel creates it from the record.
            var settings = (AudiometryDeviceSettingsViewModel)DeviceSettingsViewModel.CreateFromTestData(builder.GetTestData());
            // Asks for 1000, 2000 and 750 for one conduction at a time with the manual method,
            // where 750 is in neither list.
            bool[] Available(ConductionTypes conduction) => new[] { 1000, 2000, 750 }.Select(f => settings.IsFrequencyAvailable(f, false, conduction, ThresholdMethodEnum.Manual)).ToArray();

            // Air conduction is expected to follow the air list only: 1000 yes, 2000 and 750 no.
            Assert.Equal(new[] { true, false, false }, Available(ConductionTypes.AC));
            // Bone conduction follows the bone list, so only 2000 is available.
            Assert.Equal(new[] { false, true, false }, Available(ConductionTypes.BC));
            // Insert phones are expected to report every asked frequency as available, even 750,
            // which neither list holds.
            Assert.Equal(new[] { true, true, true }, Available(ConductionTypes.IP));
        }

        [Fact]
        public void MarkerProviders_TellHeardFromNoResponseInEverySymbolSet()
        {
            // Every listed set is run through the same checks. None and Custom get their own
            // asserts after the loop.
            foreach (var symbolSet in new[] { AudiogramSymbolSetEnum.Standard, AudiogramSymbolSetEnum.UK, AudiogramSymbolSetEnum.Australia, AudiogramSymbolSetEnum.HongKong, AudiogramSymbolSetEnum.Japan })
            {
                var provider = MarkerProviderFactory.GetAudiometryMarkerProvider(symbolSet);
                var heard = provider.GetMarkerItem(EarSide.Right, ConductionTypes.AC, ConditionEnum.Unaided, SubMeasurementTypesEnum.HL, ToneAudiometryStatus.Heard, false);
                var notHeard = provider.GetMarkerItem(EarSide.Right, ConductionTypes.AC, ConditionEnum.Unaided, SubMeasurementTypesEnum.HL, ToneAudiometryStatus.NotHeard, false);

                // A plain circle for the threshold, a circle with the no-response arrow otherwise.
                Assert.Equal((OxyPlot.MarkerType.Circle, 0), (heard.Shape, heard.ScreenPoints.Length));
                // The arrow's points are not compared, only that some exist, which is enough to
                // tell the marker from the plain heard circle.
                Assert.NotEmpty(notHeard.ScreenPoints);
                // An insert-phone point takes the air-conduction symbol.
                var insert = provider.GetMarkerItem(EarSide.Right, ConductionTypes.IP, ConditionEnum.Unaided, SubMeasurementTypesEnum.HL, ToneAudiometryStatus.Heard, false);
                // The insert marker is compared with the heard air marker of the same set rather
                // than with fixed values.
                Assert.Equal((heard.Shape, heard.ScreenPoints.Length), (insert.Shape, insert.ScreenPoints.Length));
            }

            var none = MarkerProviderFactory.GetAudiometryMarkerProvider(AudiogramSymbolSetEnum.None);
            // None still returns a marker item, but one with no screen points, even for a bone
            // point with the last argument true.
            Assert.Empty(none.GetMarkerItem(EarSide.Left, ConductionTypes.BC, ConditionEnum.Unaided, SubMeasurementTypesEnum.HL, ToneAudiometryStatus.Heard, true).ScreenPoints);
            // Custom has no provider, and the factory is expected to reject it with
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => MarkerProviderFactory.GetAudiometryMarkerProvider(AudiogramSymbolSetEnum.Custom));
        }

        [Fact]
        public void DisplayOptions_ChainFromAPreset_WithoutChangingIt()
        {
            // The chain starts from the shared CompareAudiometry preset, so each With call must
            // return a new object for the preset to stay unchanged.
            var options = DisplayOptions.CompareAudiometry.WithoutHighFrequencies().WithGradesOfHearingLoss(true);

            // SkipMask comes from the preset and the other two from the calls.
            // WithGradesOfHearingLoss(true) is expected to set HideGradesOfHearingLoss to false,
            // that is, to show the grades.
            Assert.Equal((true, true, false), (options.SkipMask, options.SkipHighFrequencies, options.HideGradesOfHearingLoss.Value));
            // The preset keeps SkipHighFrequencies false and HideGradesOfHearingLoss null, which
            // proves the chain did not change it.
            Assert.Equal((false, null), (DisplayOptions.CompareAudiometry.SkipHighFrequencies, DisplayOptions.CompareAudiometry.HideGradesOfHearingLoss));
            Assert.Equal((true, true), (DisplayOptions.Report.HideBottomInfo, DisplayOptions.Report.HideGradesOfHearingLoss.Value));
        }

        [Fact]
        public void MeasuredValues_AreFormattedForTablesAndAxes()
        {
            var culture = CultureInfo.CurrentCulture;
            // The invariant culture fixes the decimal separator to a dot, so the expected strings
            // hold on any machine. The finally block restores the caller's culture for later
            // tests.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // With no options, -99.96 is expected to be rounded to a whole number, giving
                // -100.
                Assert.Equal("-100", (-99.96).GetValidatedDoubleString());
                // With true, one decimal is kept, and 1.29 gives 1.2, so the value is cut down
                // rather than rounded to the nearest.
                Assert.Equal("1.2", 1.29.GetValidatedDoubleString(true));
                // 0.5 with a step of 0.25 and the last flag true is expected as 0.75, which is the
                // value plus that step.
                Assert.Equal("0.75", 0.5.GetValidatedDoubleString(false, 0.25, true));
                // double.MaxValue is expected as the no-value text "--".
                Assert.Equal("--", double.MaxValue.GetValidatedDoubleString());
                // 1500 and 12500 are expected in thousands with a k suffix, as 1.5k and 12.5k,
                // while 250 stays plain.
                Assert.Equal(("1.5k", "250", "12.5k"), (1500.ToKSuffixNumberString(), 250.ToKSuffixNumberString(), 12500.0.ToKSuffixNumberString()));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EmptyQuickSinPage_IsMadeWithoutTests()
        {
            // The page for a QuickSin test that is about to be made; the speech pages take the same path but draw with WPF.
            var viewModel = new TestDataViewModel(ViewModelsLib.Enums.MeasurementTypeEnum.QuickSinAudiometry, null, null);

            // With both data arguments null there is no ear page, so BothSidesViewModel is
            // expected to be empty.
            Assert.Empty(viewModel.BothSidesViewModel);
        }
    }
}
