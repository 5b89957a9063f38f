/*
 * Read-only view of impedance results. It exposes the five lists that TestDataBuilder fills
 * through ImpedanceMeasurements, a Has flag for each kind of test, and summary values. The
 * tympanogram frequency and both statuses are nullable, while ReflexMode and IsReversed always
 * carry a value.
 */
using System.Collections.Generic;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Impedance.Measurements;

namespace DRATELIO.Data.TestDataLib.Interface
{
    /// <summary>
    /// Interface declaration IImpedanceMeasurements
    /// </summary>
    public interface IImpedanceMeasurements : IMeasurements
    {
        IEnumerable<Tympanogram> Tympanograms { get; }
        IEnumerable<Reflex> Reflexes { get; }
        IEnumerable<ReflexDecay> ReflexDecays { get; }
        IEnumerable<ETF1> Etf1s { get; }
        IEnumerable<ETF2> Etf2s { get; }
        bool HasTympanometry { get; }
        bool HasTympReflexes { get; }
        bool HasReflexDecays { get; }
        bool HasEtfIntact { get; }
        bool HasEtfPerforated { get; }
        double? TympanogramFrequency { get; }
        MeasurementStatus? TympanometryStatus { get; }
        MeasurementStatus? ReflexStatus { get; }
        ReflexMode ReflexMode { get; }
        bool IsReversed { get; }
    }
}
