/*
 * Converts the tests of a session from the device's database into test-data items, one item per
 * test. Impedance curves are compensated by the device already and copied as they are; the pump
 * speed, the tympanogram compensation shown and the audiogram display options come from the
 * device's settings. Reflex and decay curves are scaled from millilitres to hundredths, their time
 * axis built from the sample interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using Dratelio.Rome.Audiometry;
using Dratelio.Rome.Impedance;

using RomeSettings = Dratelio.Rome.Settings;

namespace DRATELIO.Hardware.DeviceManagement.Devices.touchTymp
{
    /// <summary>
    /// Every converter is an extension method that takes the device settings. Settings may be null;
    /// then the fallbacks below apply, such as a pump speed of 600.
    /// </summary>
    public static class DataConverter
    {
        /// <summary>
        /// With null settings, PumpSpeed falls back to 600 and ShowUncompensated stays null.
        /// NumberOfPoints is the count of pressures.
        /// </summary>
        public static Tympanogram ConvertTympanogram(this DBTympanometryTest test, RomeSettings settings) => new Tympanogram
        {
            EarSide = test.EarSide.ToTestDataEarSide(),
            Frequency = test.ProbeFrequency,
            ChannelVolume = test.EarCanalVolume,
            Compliance = test.Curve.PeakCompliance,
            Pressure = test.Curve.PeakPressure,
            Gradient = test.Gradient,
            NormativeBox = test.NormativeBox.ToTestDataNormativeBox(),
            Status = test.Passed.ToTestDataMeasurementStatus(),
            PumpSpeed = settings?.PumpSpeed.ToPumpSpeed() ?? 600,
            ShowUncompensated = settings?.TympanogramCompensation.ToNullableBool(Dratelio.Rome.TympanogramCompensation.Uncompensated),
            XAxisData = test.Curve.Pressures.ToArray(),
            YAxisData = test.Curve.Compliances.ToArray(),
            NumberOfPoints = test.Curve.Pressures.Count,
        };

        /// <summary>
        /// A reflex test has a single level, so Level, StartLevel and EndLevel are all the same.
        /// Amplitudes are multiplied by 100 and rounded to 4 decimals, for example 0.012345 becomes
        /// 1.2345. X values are index times SampleInterval, so an interval of 20 gives 0, 20, 40
        /// and so on.
        /// </summary>
        public static Reflex ConvertReflex(this DBReflexTest test, RomeSettings settings) => new Reflex
        {
            EarSide = test.EarSide.ToTestDataEarSide(),
            Frequency = test.StimulusFrequency,
            Mode = test.OutputType.ToTestDataReflexMode(),
            StimulusType = test.StimulusType.ToTestDataStimulusType(),
            PulseType = test.PulseType.ToTestDataReflexPulseType(),
            Level = test.Level,
            StartLevel = test.Level,
            EndLevel = test.Level,
            Status = test.Detected ? MeasurementStatus.Present : MeasurementStatus.NoResponse,
            YAxisData = test.Amplitudes.Select(a => Math.Round(a * 100, 4)).ToArray(),
            XAxisData = test.Amplitudes.Select((a, i) => (double)(i * test.SampleInterval)).ToArray(),
            NumberOfPoints = test.Amplitudes.Count,
        };

        /// <summary>
        /// Amplitudes are multiplied by 100 without rounding, unlike ConvertReflex, and the
        /// stimulus type is always Tone.
        /// </summary>
        public static ReflexDecay ConvertReflexDecay(this DBReflexDecayTest test, RomeSettings settings) => new ReflexDecay
        {
            EarSide = test.EarSide.ToTestDataEarSide(),
            Frequency = test.StimulusFrequency,
            Mode = test.OutputType.ToTestDataReflexMode(),
            StimulusType = StimulusType.Tone,
            Level = test.Level,
            Pressure = test.Pressure,
            Decay = test.Decay,
            Status = test.Passed.ToTestDataMeasurementStatus(),
            YAxisData = test.Amplitudes.Select(a => a * 100).ToArray(),
            XAxisData = test.Amplitudes.Select((a, i) => (double)(i * test.SampleInterval)).ToArray(),
            NumberOfPoints = test.Amplitudes.Count,
        };

        /// <summary>
        /// Each recorded curve becomes one Etf1Data entry, carrying its own peak pressure and
        /// points.
        /// </summary>
        public static ETF1 ConvertETFIntact(this DBETFIntactTest test, RomeSettings settings) => new ETF1
        {
            EarSide = test.EarSide.ToTestDataEarSide(),
            Frequency = test.ProbeFrequency,
            ChannelVolume = test.EarCanalVolume,
            NormativeBox = test.NormativeBox.ToTestDataNormativeBox(),
            PumpSpeed = settings?.PumpSpeed.ToPumpSpeed() ?? 600,
            TouchTymp = true,
            Curves = test.Curves.Select(curve => new Etf1Data
            {
                Pressure = curve.PeakPressure,
                XAxisData = curve.Pressures.ToArray(),
                YAxisData = curve.Compliances.ToArray(),
                NumberOfPoints = curve.Pressures.Count,
            }).ToArray(),
        };

        /// <summary>
        /// Time values are sample index times SampleInterval divided by 1000. For example, 250
        /// pressures at an interval of 20 give a TestDuration of 5 and x values 0, 0.02, 0.04 and
        /// so on.
        /// </summary>
        public static ETF2 ConvertETFPerforated(this DBETFPerforatedTest test, RomeSettings settings) => new ETF2
        {
            EarSide = test.EarSide.ToTestDataEarSide(),
            StartPressure = test.StartPressure,
            TestDuration = test.Pressures.Count * test.SampleInterval / 1000d,
            XAxisData = test.Pressures.Select((p, i) => i * test.SampleInterval / 1000d).ToArray(),
            YAxisData = test.Pressures.ToArray(),
            OpenList = test.OpenedAt.Select(time => test.ToOpenCloseListValues(time)).ToArray(),
            CloseList = test.ClosedAt.Select(time => test.ToOpenCloseListValues(time)).ToArray(),
        };

        /// <summary>
        /// Maps an open or close time to a sample by integer division, clamped to the last sample.
        /// For example, time 105 at interval 20 gives index 5, clamped to 2 when only 3 pressures
        /// exist. A non-positive interval selects index 0. An empty pressure list gives -1, and
        /// then StartPressure is used.
        /// </summary>
        private static OpenCloseListValues ToOpenCloseListValues(this DBETFPerforatedTest test, int time)
        {
            var index = test.SampleInterval > 0 ? Math.Min(time / test.SampleInterval, test.Pressures.Count - 1) : 0;
            return new OpenCloseListValues { Time = time, Pressure = index >= 0 ? test.Pressures[index] : test.StartPressure };
        }

        /// <summary>
        /// The pure-tone averages of the air and bone conduction tests per ear.
        /// </summary>
        public static PureToneAverages ConvertPureToneAverages(this DBAudiometryTest[] tests, RomeSettings settings)
        {
            var averages = new PureToneAverages();
            // Tests without an average are skipped. A later test for the same ear and conduction
            // type overwrites an earlier one, and any other combination is ignored.
            foreach (var test in tests.Where(t => t.PureToneAverage.HasValue))
            {
                var earSide = test.EarSide.ToTestDataEarSide();
                switch (test.Transducer.ToTestDataConductionTypes())
                {
                    case ConductionTypes.AC when earSide == EarSide.Left:
                        averages.PhoneLeft = test.PureToneAverage;
                        break;
                    case ConductionTypes.AC when earSide == EarSide.Right:
                        averages.PhoneRight = test.PureToneAverage;
                        break;
                    case ConductionTypes.BC when earSide == EarSide.Left:
                        averages.BoneLeft = test.PureToneAverage;
                        break;
                    case ConductionTypes.BC when earSide == EarSide.Right:
                        averages.BoneRight = test.PureToneAverage;
                        break;
                }
            }
            return averages;
        }

        /// <summary>
        /// One Tone per test. Thresholds are always HL and Manual. With null settings, the display
        /// falls back to the American symbol set, textual display and an Unknown bone line style.
        /// The test's signal type is applied to every threshold.
        /// </summary>
        public static Tone[] ConvertToneAudiometryMeasurements(this DBAudiometryTest[] tests, RomeSettings settings) =>
            tests.Select(test => new Tone
            {
                EarSide = test.EarSide.ToTestDataEarSide(),
                ConductionTypes = test.Transducer.ToTestDataConductionTypes(),
                Transducer = test.TransducerType.GetTransducerType(),
                MeasurementType = SubMeasurementTypesEnum.HL,
                ThresholdMethod = ThresholdMethodEnum.Manual,
                SignalTypeMasking = test.MaskingType.ToMaskingType(),
                SymbolSet = settings?.SymbolSet.ToAudiogramSymbolSet() ?? AudiogramSymbolSetEnum.SymbolSetAmerican,
                DisplayType = settings?.AudiometryDisplayType.ToTestDataDisplayType() ?? DisplayTypeEnum.Textual,
                BoneLineStyle = settings?.BoneLineStyle.ToTestDataBcLineStyleType() ?? BCLineStyleEnum.Unknown,
                Thresholds = test.Points.Select(point => new Threshold
                {
                    Frequency = point.Frequency,
                    Intensity = point.Level,
                    IntensityMasked = point.MaskingLevel,
                    Status = point.Response.ToTestDataStatus(),
                    SignalType = test.SignalType.ToTestDataSignalType(),
                    PresentationType = test.SignalType.ToTestDataPulseTypeEnum(),
                }).ToArray(),
            }).ToArray();
    }
}
