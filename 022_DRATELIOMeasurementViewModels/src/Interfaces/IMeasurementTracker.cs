/*
 * Exposes a sequence of tracked properties as pairs of strings.
 */
using System;
using System.Collections.Generic;

namespace DRATELIO.MeasurementViewModels.Interfaces
{
    public interface IMeasurementTracker
    {
        IEnumerable<Tuple<string, string>> TrackedProperties { get; }
    }
}
