/*
 * Extension checks ask whether a converted audiometry measurement set contains bone conduction,
 * masking, sound field, other sub-measurement types or aided results. Every check uses the same
 * order. When manual or automatic tone audiometry is present, only the tone audiometries are
 * examined. Otherwise the speech audiometries are examined if present, and a set with neither
 * gives false. Speech data is therefore never looked at when any tone audiometry exists.
 */
namespace DBConverter.Class {

    using DRATELIO.Common.TestData.Audiometry;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Interface;
    using System.Linq;

    public static class Extensions {
        public static bool HasBoneConduction(this IAudiometryMeasurements audiometryMeasurement) {
            if (audiometryMeasurement.HasManualToneAudiometry ||
                audiometryMeasurement.HasAutomaticToneAudiometry) {
                // True when at least one tone audiometry uses bone conduction; its thresholds are
                // not inspected.
                return audiometryMeasurement.ToneAudiometries.Any(t => ConductionTypes.BC == t.ConductionTypes);
            } else if (audiometryMeasurement.HasSpeechAudiometry) {
                return audiometryMeasurement.SpeechAudiometries.Any(s => ConductionTypes.BC == s.ConductionTypes);
            }
            return false;
        }
        
        
        public static bool HasMasking(this IAudiometryMeasurements audiometryMeasurement) {
            if (audiometryMeasurement.HasManualToneAudiometry ||
                audiometryMeasurement.HasAutomaticToneAudiometry) {
                // Flattens all thresholds of all tone audiometries and returns true as soon as one
                // of them has a masking intensity value.
                return audiometryMeasurement.ToneAudiometries
                        .SelectMany(t => t.Thresholds)
                        .Any(t => t.IntensityMasked.HasValue);
            } else if (audiometryMeasurement.HasSpeechAudiometry) {
                // Same test on speech scores: any score with a masking intensity makes the set
                // count as masked.
                return audiometryMeasurement.SpeechAudiometries
                        .SelectMany(s => s.Scores)
                        .Any(s => s.IntensityMasked.HasValue);
            }
            return false;
        }


        public static bool HasSoundFieldMeasurements(this IAudiometryMeasurements audiometryMeasurement) {
            if (audiometryMeasurement.HasManualToneAudiometry ||
                audiometryMeasurement.HasAutomaticToneAudiometry) {
                // FF conduction on any tone audiometry marks the set as containing sound field
                // measurements.
                return audiometryMeasurement.ToneAudiometries.Any(t => ConductionTypes.FF == t.ConductionTypes);
            } else if (audiometryMeasurement.HasSpeechAudiometry) {
                return audiometryMeasurement.SpeechAudiometries.Any(s => ConductionTypes.FF == s.ConductionTypes);
            }
            return false;
        }
        
        
        public static bool HasOtherSubMeasurementTypes(this IAudiometryMeasurements audiometryMeasurement) {
            if (audiometryMeasurement.HasManualToneAudiometry ||
                audiometryMeasurement.HasAutomaticToneAudiometry) {
                // Only MCL and UCL count for tone audiometries; threshold and other types do not.
                return audiometryMeasurement.ToneAudiometries.Any(t => SubMeasurementTypesEnum.MCL == t.MeasurementType ||
                                                                       SubMeasurementTypesEnum.UCL == t.MeasurementType);
            } else if (audiometryMeasurement.HasSpeechAudiometry) {
                return audiometryMeasurement.SpeechAudiometries.Any(s => 0 != s.MeasurementType &&
                                                                         SubMeasurementTypesEnum.Undefined != s.MeasurementType);
            }
            return false;
        }


        public static bool HasAidedMeasurements(this IAudiometryMeasurements audiometryMeasurement) {
            if (audiometryMeasurement.HasManualToneAudiometry ||
                audiometryMeasurement.HasAutomaticToneAudiometry) {
                // The RIC condition on any audiometry is what counts as aided here.
                return audiometryMeasurement.ToneAudiometries.Any(t => ConditionEnum.RIC == t.Condition);
            } else if (audiometryMeasurement.HasSpeechAudiometry) {
                return audiometryMeasurement.SpeechAudiometries.Any(s => ConditionEnum.RIC == s.Condition);
            }

            return false;
        }
    }
}
