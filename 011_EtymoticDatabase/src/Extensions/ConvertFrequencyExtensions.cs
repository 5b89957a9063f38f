/*
 * Turns one frequency row into a Frequency, converting the raw integer levels to rounded doubles
 * and replacing missing values with zero.
 */
using EtymoticDatabase.Models;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Oae;
using System;

namespace EtymoticDatabase.Extensions
{
    internal static class ConvertFrequencyExtensions
    {
        public static Frequency ToFrequency(this EtymoticFrequency etymoticFrequency)
        {
            return new Frequency
            {
                DistortionProduct = ScaleWithRounding(etymoticFrequency.DistortionProduct, 1),
                NoiseFloor = ScaleWithRounding(etymoticFrequency.NoiseFloor, 1),
                NumberOfBlockAcceptedPercent = etymoticFrequency.NumberOfBlockAcceptedPercent ?? 0,
                SignalToNoiseRatio = ScaleWithRounding(etymoticFrequency.SignalToNoiseRatio, 1),
                SoundPressureLevel1 = (int)ScaleWithRounding(etymoticFrequency.SoundPressureLevel1, 0),
                SoundPressureLevel2 = (int)ScaleWithRounding(etymoticFrequency.SoundPressureLevel2, 0),
                Status = 
                    "P" == etymoticFrequency.Status 
                        ? (MeasurementStatus?) MeasurementStatus.Pass 
                        : null,
                Value = etymoticFrequency.FrequencyValue ?? 0
            };
        }

        /// <summary>
        /// Divides by 256 and rounds midpoints away from zero, and a null value becomes 0. For
        /// example, 640 gives 2.5 at one decimal place, and with no decimals 2.5 becomes 3 rather
        /// than 2. Because the value is already whole, the later int casts of the sound pressure
        /// levels drop nothing.
        /// </summary>
        private static double ScaleWithRounding(this int? value, int decimalPlaces)
        {
            return
                Math.Round(
                    (value ?? 0) / (double)256,
                    decimalPlaces,
                    MidpointRounding.AwayFromZero);
        }
    }
}
