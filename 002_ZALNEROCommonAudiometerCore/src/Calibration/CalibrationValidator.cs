/*
 * Checks that the stored calibration of the four bone outputs reaches the maximum levels the
 * audiometric standard sets. Validate rebuilds the error list, adding one entry for each signal,
 * frequency and filter that falls short. It then folds the entries into a single combined
 * ValidationError value. GetErrors returns that same list, so it shows only the result of the
 * latest Validate call.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
    using System.Collections.Generic;
    using System.Linq;
    using GeneralHardware.Audiometer;
    using GeneralHardware.Audiometer.Calibration;

    public class CalibrationValidator : ICalibrationValidator
    {
        private readonly ICalibrationReader calibrationValues;
        private readonly IAudiometerStandard standard;
        private readonly CalibrationFeatures calibrationFeatures;
        /// <summary>
        /// Reused across calls; each Validate clears it before refilling it.
        /// </summary>
        private readonly List<ValidationErrorEntry> errors = new List<ValidationErrorEntry>();

        public CalibrationValidator(ICalibrationReader calibrationValues,
            IAudiometerStandard standard, 
            CalibrationFeatures calibrationFeatures)
        {
            this.calibrationValues = calibrationValues;
            this.standard = standard;
            this.calibrationFeatures = calibrationFeatures;
        }

        public ValidationError Validate()
        {
            errors.Clear();
       
            // AddRange runs each lazy check at once, so every entry is in the list before the fold
            // below.
            errors.AddRange(ValidateCustomMax(OutputTransducer.BoneLeft));
            errors.AddRange(ValidateCustomMax(OutputTransducer.BoneRight));
            errors.AddRange(ValidateCustomMax(OutputTransducer.Bone3DLeft));
            errors.AddRange(ValidateCustomMax(OutputTransducer.Bone3DRight));

            // Bitwise OR of every entry's flag; with no entries the result is
            // default(ValidationError).
            return errors.Aggregate(default(ValidationError), (current, validationErrorEntry) => current | validationErrorEntry.ValidationError);
        }

        public IEnumerable<ValidationErrorEntry> GetErrors()
        {
            return errors;
        }

        private IEnumerable<ValidationErrorEntry> ValidateCustomMax(
            OutputTransducer outputTransducer)
        {
            // Outputs that the features do not support, or that have no transducer selected, add
            // no errors.
            if (!calibrationFeatures.SupportedOutputs.Contains(outputTransducer))
            {
                yield break; 
            }

            TransducerType transducerType = calibrationValues.GetTransducerType(outputTransducer);
            if (transducerType == TransducerType.NotSelected)
            {
                yield break;
            }

            foreach (CalibrationInfo calibrationInfo in standard.GetCalibrationInfo(transducerType, FreeFieldMode.Direct, 0))
            {
                SignalType signalType = calibrationInfo.Signal;
                int frequency = calibrationInfo.Frequency;
                FilterType filterType = calibrationInfo.Filter;

                double calibrationValue =
                    calibrationValues.GetCalibrationValue(outputTransducer, signalType, frequency, filterType);

                // A value must meet both limits. For example, with MaxLevelHL 70, HlSplConversion
                // 40 and MaxLevelSPL 105, a value of 108 fails because it is below 110, while 112
                // passes both checks.
                if (calibrationValue < calibrationInfo.MaxLevelHL + calibrationInfo.HlSplConversion
                    || calibrationValue < calibrationInfo.MaxLevelSPL)
                {
                    yield return new ValidationErrorEntry(outputTransducer, 
                        signalType,
                        frequency, 
                        filterType,
                        ValidationError.DISMaxHLError);
                }
            }
        }
    }
}
