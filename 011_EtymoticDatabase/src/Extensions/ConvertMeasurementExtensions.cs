/*
 * Maps one measurement row and its converted frequencies onto an OtoacousticEmission. It
 * translates the source's single-letter ear codes, protocol name text and numeric outcome codes
 * into the application's enums. An unrecognised or missing code becomes an Unknown or Invalid
 * member instead of throwing, so these lookups never cause a measurement to be counted as corrupt.
 */
using EtymoticDatabase.Models;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Oae;
using System.Collections.Generic;
using System.Linq;

namespace EtymoticDatabase.Extensions
{
    public static class ConvertMeasurementExtensions
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "r", an empty string or null all give Unknown.
        /// </summary>
        internal static EarSide ToEarSide(this string earSide)
        {
            switch (earSide)
            {
                case "R":
                    return EarSide.Right;
                case "L":
                    return EarSide.Left;
                case "B":
                    return EarSide.Both;
                default: 
                    return EarSide.Unknown;
            }
        }

        /// <summary>
        /// Names of four characters or fewer are rejected before any matching. Asterisks are
        /// replaced by spaces first, so a stored "DP*2s" matches "DP 2s". Any other spelling,
        /// including different case or extra spaces, gives InvalidUnknownOrNotSupported.
        /// </summary>
        public static OaeProtocolType ToProtocolEnum(this string protocolTypeName)
        {
            if (string.IsNullOrEmpty(protocolTypeName)
                || protocolTypeName.Length <= 4)
            {
                return OaeProtocolType.InvalidUnknownOrNotSupported;
            }
            var protocolNameInMnemonic = protocolTypeName.Replace('*', ' ');
            switch (protocolNameInMnemonic)
            {
                case "DP 2s":
                    return OaeProtocolType.DP_2_0;
                case "DP 4s":
                    return OaeProtocolType.DP_4_0;
                case "DP 1.5-6.0":
                    return OaeProtocolType.DP_1_5_6_0;
                case "DP 1.6-8.0":
                    return OaeProtocolType.DP_1_6_8_0;
                case "DP 1.5-12.0":
                    return OaeProtocolType.DP_1_5_12_0;
                case "DP 2.0-5.0":
                    return OaeProtocolType.DP_2_0_5_0;
                case "TE 32s":
                    return OaeProtocolType.TE_32_0;
                case "TE 64s":
                    return OaeProtocolType.TE_64_0;
                case "TE 0.7-4.0":
                    return OaeProtocolType.TE_0_7_4_0;
                case "TE 1.5-4.0":
                    return OaeProtocolType.TE_1_5_4_0;
                default:
                    return OaeProtocolType.InvalidUnknownOrNotSupported;
            }
        }

        /// <summary>
        /// Classifies by the first two letters regardless of case, so "te 64s" counts as a
        /// transient type even though ToProtocolEnum rejects that spelling. Names of two characters
        /// or fewer are Invalid.
        /// </summary>
        internal static OaeSimpleType ToMeasurementType(this string protocolName)
        {
            if (string.IsNullOrEmpty(protocolName)
                || protocolName.Length <= 2)
            {
                return OaeSimpleType.Invalid;
            }
            switch (protocolName.Substring(0, 2).ToUpper())
            {
                case "TE":
                    return OaeSimpleType.TransientOAE;
                case "DP":
                    return OaeSimpleType.DistortionsProduct;
                default:
                    return OaeSimpleType.Invalid;
            }
        }

        /// <summary>
        /// Outcome 1 maps to pass and 0 to fail; -1, -2 and -3 map to truncated, time-out and
        /// cancelled. Null or any other number gives Unknown, so this never returns null despite
        /// the nullable type.
        /// </summary>
        private static MeasurementStatus? ToMeasurementStatus(this int? erMeasurementStatusValue)
        {
            if (erMeasurementStatusValue.HasValue)
            {
                switch (erMeasurementStatusValue.Value)
                {
                    case 1:
                        return MeasurementStatus.Pass;
                    case 0:
                        return MeasurementStatus.Fail;
                    case -1:
                        return MeasurementStatus.Truncated;
                    case -2:
                        return MeasurementStatus.TimeOut;
                    case -3:
                        return MeasurementStatus.Cancelled;
                    default:
                        return MeasurementStatus.Unknown;
                }
            }
            return MeasurementStatus.Unknown;
        }

        /// <summary>
        /// Frequencies is enumerated exactly once here through ToArray, which runs any deferred
        /// frequency query and conversion at this point. Null counts and settings become 0, and the
        /// protocol name feeds both ProtocolType and Type.
        /// </summary>
        public static OtoacousticEmission ToMeasurement(
            this EtymoticMeasurement measurementToConvert, 
            IEnumerable<Frequency> frequencies,
            InstrumentGraphType graphType)
        {
            var measurement = new OtoacousticEmission
            {
                EarSide = measurementToConvert.EarSide.ToEarSide(),
                NumberFrequencies = measurementToConvert.NumberFrequencies ?? 0,
                PassFrequency = measurementToConvert.PassFrequencies ?? 0,
                PassSignalToNoiseRatio = measurementToConvert.PassSignalToNoiseRatio ?? 0,
                ProtocolType = measurementToConvert.ProtocolName.ToProtocolEnum(),
                RecordVersion = measurementToConvert.RecordVersion ?? 0,
                AveragingTime = measurementToConvert.AveragingTime ?? 0,
                Frequencies = frequencies.ToArray(),
                Type = measurementToConvert.ProtocolName.ToMeasurementType(),
                Result = measurementToConvert.Result.ToMeasurementStatus(),
                InstrumentGraphType = graphType
            };
            return measurement;
        }
    }
}
