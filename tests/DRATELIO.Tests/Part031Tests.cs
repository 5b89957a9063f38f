/*
 * Builds records from the test-data generator's tab providers and checks what they put into the
 * records. It also saves records as bytes, loads them back into new providers and compares the
 * values. Static generator methods are tested directly: Freiburger SRT interpolation and threshold
 * placement. Further checks cover the device support test, the hand-over to host XML, and the
 * keeping of statuses through a save and load. The shared helper Build turns any provider into a
 * finished record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.NoahSerialization.Converter;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.Simulation.TestDataGenerator.ViewModels;
using DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider;
using DRATELIO.SybeNo.Class;
using Xunit;

namespace DRATELIO.Tests
{
    // The generator's tabs whose view models load without WPF: OAE, QuickSIN, SISI, MLB, tone decay and ETF intact; the others
    // build their displays from WPF types, so their rules are tested through the generators they call.
    public class Part031Tests
    {
        /// <summary>
        /// One Touch device is shared by every provider in the class; the ETF record in the
        /// round-trip test is the only one made for another device.
        /// </summary>
        private static readonly DeviceTypeViewModel Device = new DeviceTypeViewModel(DeviceEnum.Touch);

        // As MainWindowViewModel.CreateNewBuilder, without the device's settings file.
        private static ITestData Build<T>(TestViewModelProvider provider) where T : IMeasurements
        {
            // The order matters: the record must exist before device information and the
            // provider's items can be added, and GetTestData returns the result.
            var builder = new TestDataBuilder<T>(_ => "Generated", MessageLogger.Instance);
            builder.CreateNewTestData(DateTime.Now);
            builder.AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.Touch });
            provider.AddToTestData(builder);
            return builder.GetTestData();
        }

        [Fact]
        public void OaeTab_RecordsBothEars_AndAnEarEnabledAgainGetsNewData()
        {
            var provider = new OtoacousticEmissionViewModelProvider(Device);
            // The right ear is disabled, the graph type is changed, and then the ear is enabled
            // again. Its data must show the graph type chosen while it was off.
            provider.OtoacousticEmissionFormViewModelRight.FormIsEnabled = false;
            provider.OtoacousticEmissionSettingsFormViewModel.GraphType = InstrumentGraphType.Whisper;
            provider.OtoacousticEmissionFormViewModelRight.FormIsEnabled = true;

            var emissions = Build<IOaeMeasurements>(provider).Get<IOaeMeasurements>().OtoacousticEmissions.ToArray();

            Assert.Equal(new[] { EarSide.Left, EarSide.Right }, emissions.Select(e => e.EarSide).OrderBy(e => e));
            Assert.All(emissions, e => Assert.Equal(InstrumentGraphType.Whisper, e.InstrumentGraphType));
            // Each frequency passes exactly when its signal-to-noise ratio reaches the emission's
            // pass ratio. For example, an SNR of 6 against a pass ratio of 6 gives Pass, and 5.9
            // gives Fail.
            Assert.All(emissions.SelectMany(e => e.Frequencies, (e, f) => (e, f)), x =>
                Assert.Equal(x.f.SignalToNoiseRatio >= x.e.PassSignalToNoiseRatio ? MeasurementStatus.Pass : MeasurementStatus.Fail, x.f.Status));
        }

        [Fact]
        public void OaeTab_ModifiedProtocol_TakesTheCustomLevels()
        {
            var provider = new OtoacousticEmissionViewModelProvider(Device);
            var settings = provider.OtoacousticEmissionSettingsFormViewModel;
            // Only a protocol marked as modified exposes custom values that the generator takes
            // over; here that is the DPOAE DP-gram one.
            settings.Protocol = settings.Protocols.First(p => p.IsModified && OaeProtocolType.DPOAE_DpGram == p.ProtocolType);
            // Setting Level1 to 70 must reach both the emission's target level and the first level
            // at every frequency.
            settings.CustomValueViewModels.First(v => CustomValueType.Level1 == v.Type).Value = 70;

            var emission = Build<IOaeMeasurements>(provider).Get<IOaeMeasurements>().OtoacousticEmissions.First();

            Assert.True(emission.IsProtocolModified);
            Assert.Equal(OaeSimpleType.DP, emission.Type);
            Assert.Equal(70, emission.TargetSoundPressureLevel1);
            Assert.All(emission.Frequencies, f => Assert.Equal(70, f.SoundPressureLevel1));
        }

        [Fact]
        public void QuickSinTab_LeftAndRight_RecordsTestsOfEachEar()
        {
            // The QuickSIN provider takes its own builder as well as the device.
            var provider = new QuickSinViewModelProvider(Device, new TestDataBuilder<IAudiometryMeasurements>(_ => "QuickSin", MessageLogger.Instance));

            var tests = Build<IAudiometryMeasurements>(provider).Get<IAudiometryMeasurements>().QuickSinAudiometries;

            // Each ear can hold several tests, so the ear sides are reduced to distinct values
            // before they are compared.
            Assert.Equal(new[] { EarSide.Left, EarSide.Right }, tests.Select(q => q.EarSide).Distinct().OrderBy(e => e));
            Assert.All(tests, q => Assert.Equal(ConductionTypes.AC, q.ConductionTypes));
        }

        [Fact]
        public void QuickSinTab_Both_ShowsAnEarTextOnEveryRow()
        {
            var provider = new QuickSinViewModelProvider(Device, new TestDataBuilder<IAudiometryMeasurements>(_ => "QuickSin", MessageLogger.Instance));
            // The Both entry is taken from the list the form offers, so the localized ear side
            // matches what a user would pick.
            provider.SettingsFormViewModel.LocalizedEarSide = provider.SettingsFormViewModel.EarSides.First(e => EarSide.Both == e.Value);

            var tests = Build<IAudiometryMeasurements>(provider).Get<IAudiometryMeasurements>().QuickSinAudiometries;

            Assert.Contains(tests, q => EarSide.Both == q.EarSide);
            // A Binaural test gives the reference short text; every Both row must show that same
            // text.
            var binaural = new QuickSinViewModel(new QuickSin { EarSide = EarSide.Binaural }).ShortLocalizedEarSide;
            Assert.All(tests.Where(q => EarSide.Both == q.EarSide), q => Assert.Equal(binaural, new QuickSinViewModel(q).ShortLocalizedEarSide));
            // No row may have an empty ear text, whatever its ear side.
            Assert.All(tests, q => Assert.False(string.IsNullOrEmpty(new QuickSinViewModel(q).ShortLocalizedEarSide)));
        }

        [Fact]
        public void SavedFile_WithAnImpedanceRecordFirst_LoadsBackIntoTheAudiometryTabs()
        {
            var mlb = new MlbViewModelProvider();
            var toneDecay = new ToneDecayViewModelProvider();
            var sisi = new SisiViewModelProvider(Device);
            // The MLB and tone decay providers are reset with the device before they are built;
            // the SISI provider gets its device in the constructor.
            new TestViewModelProvider[] { mlb, toneDecay }.ToList().ForEach(p => p.Reset(Device));
            // A Zodiac's (one colour) ETF intact record with Valsalva first; made here, as the form's curves are WPF points.
            var etf = new TestDataBuilder<IImpedanceMeasurements>(_ => "EtfIntact", MessageLogger.Instance).CreateNewTestData(DateTime.Now);
            etf.AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.Zodiac });
            etf.AddETF1Items(new[] { new ETF1 { EarSide = EarSide.Right, ValsalvaFirst = true } });
            // An empty impedance record comes first, so the loaders must pass over a record of
            // another kind before they reach their own.
            var impedance = new TestDataBuilder<IImpedanceMeasurements>(_ => "Impedance", MessageLogger.Instance).CreateNewTestData(DateTime.Now).GetTestData();
            // The indices in saved are used below: 1 MLB, 2 tone decay, 3 SISI, 4 ETF.
            var saved = new[] { impedance, Build<IAudiometryMeasurements>(mlb), Build<IAudiometryMeasurements>(toneDecay), Build<IAudiometryMeasurements>(sisi), etf.GetTestData() };

            // As MainWindowViewModel.GetAllTestDataBytes and LoadTestData.
            var buffer = new SerialBuffer<byte>(saved.ToBytes(12));
            var loaded = new List<ITestData>();
            // One record is read per chunk until the buffer is used up, which rebuilds the five
            // records in their saved order.
            while (buffer.HasChunksLeft)
            {
                loaded.Add(TestDataFactory.GetFromBytes(buffer.GetChunkUpTo(12), MessageLogger.Instance));
            }
            var loadedMlb = new MlbViewModelProvider();
            var loadedToneDecay = new ToneDecayViewModelProvider();
            var loadedSisi = new SisiViewModelProvider(Device);
            var loadedEtf = new EtfIntactViewModelProvider(Device);
            // Every provider gets the whole list and must pick its own records from it, including
            // past the impedance record.
            new TestViewModelProvider[] { loadedMlb, loadedToneDecay, loadedSisi, loadedEtf }.ToList().ForEach(p => p.Load(loaded));

            // Rebuilding from the loaded providers and comparing with the saved records shows that
            // loading keeps every MLB intensity pair and every tone decay row.
            Assert.Equal(Intensities(saved[1]), Intensities(Build<IAudiometryMeasurements>(loadedMlb)));
            Assert.Equal(Durations(saved[2]), Durations(Build<IAudiometryMeasurements>(loadedToneDecay)));
            var results = Build<IAudiometryMeasurements>(loadedSisi).Get<IAudiometryMeasurements>().SisiAudiometries.SelectMany(s => s.Results).ToArray();
            Assert.Equal(saved[3].Get<IAudiometryMeasurements>().SisiAudiometries.SelectMany(s => s.Results).Select(r => r.Intensity), results.Select(r => r.Intensity));
            // The percentage is integer arithmetic: 7 recognised of 10 given gives 70, and 2 of 3
            // gives 66.
            Assert.All(results, r => Assert.Equal(r.RecognizedCount * 100 / r.GivenCount, r.Percentage));
            // The ETF record had Valsalva first, so the loaded right form shows the Valsalva
            // colour mode.
            Assert.Equal(CurvesColorEnum.Valsalva, loadedEtf.ETFIntactFormViewModelRight.CurvesColorMode);
        }

        [Fact]
        public void MlbTab_SavedWithOneEar_LoadsBackWithItsMeasurementCount()
        {
            var mlb = new MlbViewModelProvider();
            mlb.Reset(Device);
            // The right ear unticked (the left-hand form when the ear sides are not interchanged), three measurements chosen.
            var right = (MlbFormViewModel)mlb.LhsViewModel;
            right.FormIsEnabled = false;
            // The table is updated after the ear is disabled, so the form no longer holds
            // measurements for that ear.
            right.UpdateTableCommand.Execute(null);
            mlb.SettingsFormViewModel.SelectedMeasurementCount = 3;
            var saved = Build<IAudiometryMeasurements>(mlb);

            var loaded = new MlbViewModelProvider();
            loaded.Reset(Device);
            // Only the single record saved above is loaded.
            loaded.Load(new[] { TestDataFactory.GetFromBytes(saved.ToBytes(), MessageLogger.Instance) });
            // The pair count is changed after loading, and the measurement count read from the
            // file must stay at 3.
            loaded.SettingsFormViewModel.SelectedPairCount = 5;

            // The same count of three left-ear measurements must hold both before saving and after
            // loading.
            Assert.Equal(3, saved.Get<IAudiometryMeasurements>().MlbAudiometries.Count(m => EarSide.Left == m.EarSide));
            Assert.Equal(3, Build<IAudiometryMeasurements>(loaded).Get<IAudiometryMeasurements>().MlbAudiometries.Count(m => EarSide.Left == m.EarSide));
        }

        [Fact]
        public void SisiTab_FrequencyUntickedWithAnEarOff_LeavesThatEarsTableEmpty()
        {
            var sisi = new SisiViewModelProvider(Device);
            sisi.FormViewModelRight.FormIsEnabled = false;
            // The right form's table is updated after disabling it, and before the frequency
            // change.
            sisi.FormViewModelRight.UpdateTableCommand.Execute(null);
            var frequency = sisi.AvailableFrequencies.First();
            frequency.IsChecked = false;
            // The command gets the unticked frequency; the test expects both forms to drop it.
            sisi.FrequencyChangedCommand.Execute(frequency);

            // The disabled right ear must stay empty; the frequency change must not bring back
            // rows for it.
            Assert.Empty(sisi.FormViewModelRight.Model.Results);
            Assert.DoesNotContain(frequency.Frequency, sisi.FormViewModelLeft.Model.Results.Select(r => r.Frequency));
            // The left ear loses only the unticked frequency and keeps the rest of its results.
            Assert.NotEmpty(sisi.FormViewModelLeft.Model.Results);
        }

        /// <summary>
        /// Both intensities of every threshold pair are flattened in order, so any lost or
        /// reordered pair changes the sequence.
        /// </summary>
        private static IEnumerable<int> Intensities(ITestData testData) =>
            testData.Get<IAudiometryMeasurements>().MlbAudiometries.SelectMany(m => m.ThresholdPairs).SelectMany(p => new[] { p.Intensity1, p.Intensity2 });

        /// <summary>
        /// Each tone decay test becomes one string of ear, frequency, increment and durations, so a
        /// whole row can be compared at once.
        /// </summary>
        private static IEnumerable<string> Durations(ITestData testData) =>
            testData.Get<IAudiometryMeasurements>().ToneDecayAudiometries.Select(t => $"{t.EarSide} {t.Frequency} {t.Increment} {string.Join(",", t.Durations)}");

        [Fact]
        public void FreiburgerSrt_IsInterpolatedAtFiftyPercent()
        {
            // The scores are 30% at 40 and 70% at 60. The 50% point is 40 + (50 − 30) / (70 − 30)
            // × 20 = 50.
            var scores = new[] { new Score { Index = 0, Intensity = 40, Percentage = 30 }, new Score { Index = 1, Intensity = 60, Percentage = 70 } };

            var srt = FreiburgerGenerator.CreateFreiburgerSrt(InputTypesEnum.SpeechNoise, InputTypesEnum.NotMeasured, scores);

            // The precision of 6 decimal places allows for floating-point rounding in the
            // interpolation.
            Assert.Equal(50, srt.LevelSPL, 6);
            // For this input the HL level is 31.5, which is 18.5 below the SPL level.
            Assert.Equal(31.5, srt.LevelHL, 6);
            // Index holds the second score's index and OtherIndex the first's.
            Assert.Equal(1, srt.Index);
            Assert.Equal(0, srt.OtherIndex);
        }

        [Fact]
        public void ToneGenerator_PutsThresholdsOnTheFrequenciesOfTheConduction()
        {
            var air = new[] { 250, 500, 1000, 2000 };
            var bone = new[] { 500, 1000 };

            // Both calls get the same air and bone lists. The conduction type decides which list
            // supplies the frequencies.
            var ac = ToneGenerator.GetNewTone(null, SubMeasurementTypesEnum.HL, ConductionTypes.AC, ConditionEnum.Unaided, TransducerType.DD45, air, bone, new int[0], false);
            var bc = ToneGenerator.GetNewTone(null, SubMeasurementTypesEnum.HL, ConductionTypes.BC, ConditionEnum.Unaided, TransducerType.B71, air, bone, new int[0], true);

            Assert.Equal(air, ac.Thresholds.Select(t => t.Frequency));
            // Air thresholds fall between −10 and 100, and bone thresholds, below, between −10 and
            // 80.
            Assert.All(ac.Thresholds, t => Assert.InRange(t.Intensity.Value, -10, 100));
            Assert.Equal(bone, bc.Thresholds.Select(t => t.Frequency));
            Assert.All(bc.Thresholds, t => Assert.InRange(t.Intensity.Value, -10, 80));
        }

        [Fact]
        public void DevicesTheWindowNames_ReachItsAudiometryTabs()
        {
            // MainWindowViewModel.TabItems yields the audiometry tabs (and for MA_25 the speech tab) on this check;
            // SupportsEarSidesInterchanged names MA_1, MA_1F and MA_25.
            Assert.All(new[] { DeviceEnum.MA_25, DeviceEnum.MA_1, DeviceEnum.MA_1F }, device =>
                Assert.True(new SettingsViewModel(new[] { new DeviceTypeViewModel(device) }, new DeviceTypeViewModel(device)).SupportsData<IAudiometryMeasurements>()));
        }

        [Fact]
        public void GeneratedAirConductionCurve_ReadsBackAsThresholdsInTheHostXml()
        {
            // The sub-measurement type AudiometryFormViewModel.UpdateModel passes for its air-conduction curve.
            var formModel = new Tone { EarSide = EarSide.Right, ThresholdMethod = ThresholdMethodEnum.Manual, MeasurementType = SubMeasurementTypesEnum.MeasurementResults };
            // The form's own measurement type is passed, as the form does, with three air
            // frequencies and empty bone and third lists.
            var tone = ToneGenerator.GetNewTone(formModel, formModel.MeasurementType, ConductionTypes.AC, ConditionEnum.Unspecified, TransducerType.DD45, new[] { 500, 1000, 2000 }, new int[0], new int[0], false);
            var builder = new TestDataBuilder<IAudiometryMeasurements>(_ => "Generated", MessageLogger.Instance);
            builder.CreateNewTestData(DateTime.Now);
            builder.AddToneAudiometryItems(new[] { tone });
            // As MainWindowViewModel.TransferCurrent hands the record over.
            var transferred = TestDataFactory.GetCopy(builder.GetTestData(), MessageLogger.Instance);

            XNamespace audiogram = "http://www.himsa.com/Measurement/Audiogram";
            // Decoding the bytes can leave a byte-order mark at the start of the string, so it is
            // trimmed before the XML is parsed.
            var xml = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<HIMSAAudiometricStandard>()
                .Convert(transferred.Get<IAudiometryMeasurements>()).ToByteArray()).TrimStart('\uFEFF'));

            // One TonePoints element is expected for each of the three frequencies given.
            Assert.Equal(3, xml.Root.Elements(audiogram + "ToneThresholdAudiogram").Single().Elements(audiogram + "TonePoints").Count());
        }

        [Fact]
        public void GeneratedCurves_SavedAndLoaded_KeepTheThreeStatusesAndAnEmptyCurve()
        {
            // A curve with no frequency ticked and one on 40 frequencies, as AudiometryFormViewModel.UpdateModel makes them.
            var tones = new[] { new int[0], Enumerable.Range(1, 40).ToArray() }.Select(air => ToneGenerator.GetNewTone(null,
                SubMeasurementTypesEnum.MeasurementResults, ConductionTypes.AC, ConditionEnum.Unspecified, TransducerType.DD45, air, new int[0], new int[0], false));
            var builder = new TestDataBuilder<IAudiometryMeasurements>(_ => "Generated", MessageLogger.Instance);
            builder.CreateNewTestData(DateTime.Now);
            // The empty curve is kept in the record next to the full one.
            builder.AddToneAudiometryItems(tones.ToArray());

            var loaded = TestDataFactory.GetFromBytes(builder.GetTestData().ToBytes(), MessageLogger.Instance).Get<IAudiometryMeasurements>();

            // HasThresholds is true because the second curve has thresholds, even though the first
            // has none.
            Assert.True(loaded.HasThresholds);
            Assert.Empty(loaded.ToneAudiometries.First().Thresholds);
            // Every generated status must survive the save and load as one of the three known
            // values.
            Assert.All(loaded.ToneAudiometries.Last().Thresholds, t =>
                Assert.Contains(t.Status, new[] { ToneAudiometryStatus.Undefined, ToneAudiometryStatus.NotHeard, ToneAudiometryStatus.Heard }));
        }
    }
}
