/*
 * Turns the rows of an EroScan database into the application's objects: a patient row is copied
 * onto a patient created by the converter, and a measurement row with its frequency rows becomes
 * an OtoacousticEmission. The ear and protocol names are read by the Etymotic database's
 * conversions. Unknown codes become Undefined members.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Oae;
using EroscanDatabase.Models;
using EtymoticDatabase.Extensions;
using SELDAVEX.Common.DatabaseInterface;

namespace EroscanDatabase.Extensions
{
    /// <summary>
    /// Maps EroScan rows onto the application's objects field by field. CopyTo fills a patient the
    /// caller has already created, so the patient's identity comes from the caller. ToMeasurement
    /// builds one emission from a measurement row and its frequency rows, converting each frequency
    /// with ToFrequency and the outcome with ToMeasurementStatus. Most missing numbers become 0
    /// rather than staying empty.
    /// </summary>
    internal static class ConvertExtensions
    {
        public static void CopyTo(this EroscanPatient patientToCopy, IPatient patient, string friendlySourceName)
        {
            patient.LastName = patientToCopy.LastName;
            patient.FirstName = patientToCopy.FirstName;
            // A missing birth date becomes the default DateTime.
            patient.BirthDate = patientToCopy.DateOfBirth ?? default;
            // Only the exact upper-case codes M and F are recognised, so lower case, surrounding
            // blanks or null give Unknown.
            patient.Gender = patientToCopy.Sex == "M" ? Gender.Male : patientToCopy.Sex == "F" ? Gender.Female : Gender.Unknown;
            patient.Remarks = patientToCopy.Notes;
            patient.IsInsured = false;
            patient.IsImported = true;
            patient.ImportSource = friendlySourceName;
        }

        public static OtoacousticEmission ToMeasurement(
            this EroscanMeasurement measurementToConvert,
            IEnumerable<EroscanFrequency> frequencies,
            InstrumentGraphType graphType)
        {
            // The frequencies are enumerated once into an array here, in their given order, so
            // later changes to the caller's sequence do not reach the emission.
            return new OtoacousticEmission
            {
                EarSide = measurementToConvert.Ear.ToEarSide(),
                ProtocolType = measurementToConvert.ProtocolName.ToProtocolEnum(),
                Type = measurementToConvert.ProtocolName.ToMeasurementType(),
                Result = measurementToConvert.TestOutcome.ToMeasurementStatus(),
                NumberFrequencies = measurementToConvert.NumberFrequencies ?? 0,
                PassFrequency = measurementToConvert.PassFrequencies ?? 0,
                PassSignalToNoiseRatio = measurementToConvert.PassSignalToNoiseRatio ?? 0,
                AveragingTime = measurementToConvert.AveragingTime ?? 0,
                RecordVersion = measurementToConvert.RecordVersion ?? 0,
                Frequencies = frequencies.Select(ToFrequency).ToArray(),
                InstrumentGraphType = graphType
            };
        }

        private static Frequency ToFrequency(EroscanFrequency frequency)
        {
            // Status is Pass only for exactly "P" and Fail only for exactly "F". Any other code
            // gives null, whereas the measurement result falls back to Undefined.
            return new Frequency
            {
                Value = frequency.Frequency,
                DistortionProduct = frequency.DistortionProduct ?? 0,
                NoiseFloor = frequency.NoiseFloor ?? 0,
                SignalToNoiseRatio = frequency.SignalToNoiseRatio ?? 0,
                SoundPressureLevel1 = frequency.SoundPressureLevel1,
                SoundPressureLevel2 = frequency.SoundPressureLevel2,
                NumberOfBlockAcceptedPercent = frequency.NumberOfBlockAcceptedPercent ?? 0,
                Status = frequency.Result == "P"
                    ? MeasurementStatus.Pass
                    : frequency.Result == "F" ? MeasurementStatus.Fail : (MeasurementStatus?)null
            };
        }

        /// <summary>
        /// An outcome of 1 is Pass and 0 is Fail. Null or any other number, for example 2, is
        /// Undefined.
        /// </summary>
        private static MeasurementStatus ToMeasurementStatus(this int? testOutcome)
        {
            switch (testOutcome)
            {
                case 1:
                    return MeasurementStatus.Pass;
                case 0:
                    return MeasurementStatus.Fail;
                default:
                    return MeasurementStatus.Undefined;
            }
        }
    }
}
