/*
 * Wraps one OAE frequency point for display, exposing its levels, noise floor, distortion product,
 * SNR, block acceptance and status as nullable values read from the Frequency model. The second
 * constructor takes only a frequency value and type, leaving Model and TePeak null so every
 * measured value reads null.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;
using System;

namespace DRATELIO.MeasurementViewModels.Oae
{
    public class OaeFrequencyViewModel
    {
        public OaeFrequencyViewModel(Frequency frequency, int tePeak, OaeSimpleType type)
        {
            Model = frequency;
            Frequency = Model.Value;

            TePeak = tePeak;
            Type = type;
        }

        public OaeFrequencyViewModel(double frequency, OaeSimpleType type)
        {
            Frequency = frequency;
            Type = type;
        }

        private Frequency Model { get; }
        public int? TePeak { get; }
        public OaeSimpleType Type { get; }

        public int? SoundPressureLevel1 => Model?.SoundPressureLevel1;

        public int? SoundPressureLevel2 => Model?.SoundPressureLevel2;

        public double? NoiseFloor => Model?.NoiseFloor;

        public double? DistortionProduct => Model?.DistortionProduct;

        public int? NumberOfBlockAcceptedPercent => Model?.NumberOfBlockAcceptedPercent;

        public double? SignalToNoiseRatio => Model?.SignalToNoiseRatio;

        public MeasurementStatus? Status => Model?.Status;

        /// <summary>
        /// A null Status (no model) differs from Invalid, so a point without a model counts as
        /// valid.
        /// </summary>
        public bool IsValid => Status != MeasurementStatus.Invalid;

        /// <summary>
        /// Likewise, a point without a model counts as used.
        /// </summary>
        public bool IsUsed => Status != MeasurementStatus.Unused;

        public double Frequency { get; }
    }
}
