using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Otoacoustic emissions measurements.
    /// </summary>
    public interface IOaeMeasurements : IMeasurements
    {
        /// <summary>
        /// Collection of the Oae measurments.
        /// </summary>
        IEnumerable<OtoacousticEmission> OtoacousticEmissions { get; }

        /// <summary>
        /// The decisive stimulus type of otoacoustic emissions framework (TE and/or DP).
        /// </summary>
        OaeProtocolType ProtocolType { get; }

        /// <summary>
        /// Indicates if one or more oae sequences (measurements) have modified protocols.
        /// </summary>
        bool HasModifiedProtocols { get; }

        /// <summary>
        /// Indicates if one or more oae sequences uses distortion product stimulus type(s).
        /// </summary>
        bool HasDpOae { get; }

        /// <summary>
        /// Indicates if one or more oae sequences uses transient evoked stimulus type(s).
        /// </summary>
        bool HasTeOae { get; }

        /// <summary>
        /// A general overall result for all sequences of a side.
        /// </summary>
        MeasurementStatus? Status { get; }
    }
}
