using System.Collections.Generic;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    public interface IAbrMeasurements : IMeasurements
    {
        MeasurementStatus Result { get; }

        /// <summary>
        /// Measurement duration in milliseconds.
        /// </summary>
        int Duration { get; }

        /// <summary>
        /// Collection of the abr measurment.
        /// </summary>
        IEnumerable<AuditoryBrainstemResponse> AuditoryBrainstemResponses { get; }
    }
}
