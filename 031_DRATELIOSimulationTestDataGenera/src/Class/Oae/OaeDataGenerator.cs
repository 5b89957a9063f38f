/*
 * Generates a random simulated otoacoustic emission measurement for one ear from a protocol and
 * its custom settings. Every setting is read through settings.GetValue, with one of the Default
 * constants as the fallback; CustomOaeValuesFactory offers these same constants as defaults. A
 * fixed set of four frequencies is produced, reversed when asked. Each frequency gets a random
 * noise floor and SNR, and its pass status comes from comparing that SNR with the pass SNR.
 */
using System;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Oae
{
    public static class OaeDataGenerator
    {
        internal const double DefaultDpLevel1 = 65;
        internal const double DefaultDpLevel2 = 55;
        internal const double DefaultTeLevel = 80;
        internal const double DefaultAveragingTime = 4;
        internal const double DefaultMinFrequenciesForPass = 3;
        internal const double DefaultPassSnr = 6;

        /// <summary>
        /// Distortion and transient protocols use different frequency sets, but both hold four
        /// entries, so NumberFrequencies is always 4.
        /// </summary>
        private static readonly int[] DistortionFrequencies = { 2000, 3000, 4000, 5000 };
        private static readonly int[] TransientFrequencies = { 1500, 2000, 3000, 4000 };

        /// <summary>
        /// Creates a measurement of the given protocol for one ear; a frequency passes when its signal-to-noise ratio reaches the pass value.
        /// </summary>
        public static OtoacousticEmission CreateData(EarSide earSide, CustomOaeSettings settings)
        {
            var isDistortion = settings.Protocol.IsDistortion;
            var level1 = (int)settings.GetValue(CustomValueType.Level1, isDistortion ? DefaultDpLevel1 : DefaultTeLevel);
            // Only distortion protocols have a second level; transient ones store null both per
            // frequency and as the target.
            var level2 = isDistortion ? (int)settings.GetValue(CustomValueType.Level2, DefaultDpLevel2) : (int?)null;
            var passSnr = settings.GetValue(CustomValueType.PassSnr, DefaultPassSnr);
            var frequencyValues = isDistortion ? DistortionFrequencies : TransientFrequencies;
            if (settings.Reversed)
            {
                // LINQ Reverse builds a new sequence, so the shared static array keeps its order
                // for later calls.
                frequencyValues = frequencyValues.Reverse().ToArray();
            }

            var frequencies = frequencyValues.Select(value =>
            {
                // The noise floor lies between -15 and 0 and the SNR between 0 and 20, both
                // rounded to one decimal. The distortion product is their sum: for example -7.3 +
                // 9.1 = 1.8, and with the default pass SNR of 6 that frequency passes.
                var noiseFloor = Math.Round(Randomizer.GetRandomDouble(-15, 0), 1);
                var snr = Math.Round(Randomizer.GetRandomDouble(0, 20), 1);
                return new Frequency
                {
                    Value = value,
                    SoundPressureLevel1 = level1,
                    SoundPressureLevel2 = level2,
                    NoiseFloor = noiseFloor,
                    DistortionProduct = noiseFloor + snr,
                    SignalToNoiseRatio = snr,
                    NumberOfBlockAcceptedPercent = Randomizer.GetRandomNumber(80, 101),
                    Status = snr >= passSnr ? MeasurementStatus.Pass : MeasurementStatus.Fail
                };
            }).ToArray();

            // The stored pass SNR and pass frequency count are cast to int, so a pass SNR of 6.5
            // is stored as 6, while each frequency status was compared against 6.5.
            return new OtoacousticEmission
            {
                EarSide = earSide,
                Type = isDistortion ? OaeSimpleType.DP : OaeSimpleType.TE,
                ProtocolType = settings.Protocol.ProtocolType,
                ProtocolName = settings.Protocol.ToString(),
                IsProtocolModified = settings.Protocol.IsModified,
                InstrumentGraphType = settings.GraphType,
                Result = settings.Result,
                AutoStop = settings.AutoStop,
                ReverseFrequency = settings.Reversed,
                TargetSoundPressureLevel1 = level1,
                TargetSoundPressureLevel2 = level2,
                AveragingTime = settings.GetValue(CustomValueType.AveragingTime, DefaultAveragingTime),
                PassFrequency = (int)settings.GetValue(CustomValueType.MinFreqForPass, DefaultMinFrequenciesForPass),
                PassSignalToNoiseRatio = (int)passSnr,
                Duration = Randomizer.GetRandomNumber(2, 30),
                NumberFrequencies = frequencies.Length,
                Frequencies = frequencies
            };
        }
    }
}
