/*
 * Read-only contract for impedance results, extending IMeasurements with five item collections,
 * presence flags and nullable summaries where a value may be absent.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;

namespace DRATELIO.Common.TestData.Interface
{
    public interface IImpedanceMeasurements : IMeasurements
    {
        IEnumerable<Tympanogram> Tympanograms { get; }

        IEnumerable<Reflex> Reflexes { get; }

        IEnumerable<ReflexDecay> ReflexDecays { get; }

        IEnumerable<ETF1> Etf1s { get; }

        IEnumerable<ETF2> Etf2s { get; }

        bool HasTympanometry { get; }

        bool HasReflexes { get; }

        bool HasTympReflexes { get; }

        bool HasReflexDecays { get; }

        bool HasEtfIntact { get; }

        bool HasEtfPerforated { get; }

        /// <summary>
        /// Nullable, so callers must handle a missing frequency.
        /// </summary>
        double? TympanogramFrequency { get; }

        /// <summary>
        /// TympanometryStatus and ReflexStatus are nullable, unlike ReflexMode, whose unset value
        /// is its None member (0).
        /// </summary>
        MeasurementStatus? TympanometryStatus { get; }

        MeasurementStatus? ReflexStatus { get; }

        ReflexMode ReflexMode { get; }

        bool IsReversed { get; }
    }
}
