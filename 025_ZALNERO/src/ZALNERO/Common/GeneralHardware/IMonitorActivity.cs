/*
 * Start and stop control for a monitor activity, with an IsRunning flag, Started and Stopped
 * events, and the measurement groups it supports.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// Every module can have an activity that must be able to use for debugging purposes.
    /// This activity should not change, but should only be used for monitoring the module.
    /// </summary>
    public interface IMonitorActivity
    {
        void Start();
        void Stop();

        Boolean IsRunning { get; }

        /// <summary>
        /// Both events are parameterless, so handlers read IsRunning to learn the state.
        /// </summary>
        event Action Started;

        event Action Stopped;

        /// <summary>
        /// The measurement groups the monitor activity can be started for.
        /// </summary>
        IEnumerable<MeasurementGroup> SupportedGroups { get; }
    }
}
