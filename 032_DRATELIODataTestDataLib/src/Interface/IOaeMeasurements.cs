/*
 * Read-only view of OAE results, which TestDataBuilder fills through OaeMeasurements, with the
 * protocol, DP and TE flags and a nullable overall status.
 */
using System.Collections.Generic;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Oae;

namespace DRATELIO.Data.TestDataLib.Interface
{
    /// <summary>
    /// Interface declaration IOaeMeasurements
    /// </summary>
    public interface IOaeMeasurements : IMeasurements
    {
        IEnumerable<OtoacousticEmission> OtoacousticEmissions { get; }
        OaeProtocolType ProtocolType { get; }
        bool HasModifiedProtocols { get; }
        bool HasDpOae { get; }
        bool HasTeOae { get; }
        MeasurementStatus? Status { get; }
    }
}
