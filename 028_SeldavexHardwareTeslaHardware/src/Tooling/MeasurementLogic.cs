/*
 * Lets at most one measurement be active at a time. A start request is refused while another
 * measurement still runs. Stopping the active measurement clears it and resets the tone output
 * through ResetAll.
 */
using Seldavex.Common.DependencyInjectionTools;
using ZALNERO.Common.GeneralHardware;
using System.Runtime.CompilerServices;
using Seldavex.Hardware.TeslaHardware.Tooling;

namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class MeasurementLogic : IMeasurementLogic
    {
        #region Private fields

        private readonly ResetAll resetAll;

        #endregion

        public MeasurementLogic(ResetAll resetAll)
        {
            this.resetAll = resetAll;
        }

        /// <summary>
        /// Asking again for the active measurement succeeds. Any other request replaces the active
        /// one unless that one is running. For example, with A running, a request for B returns
        /// false; once A stops running, a request for B makes B active.
        /// </summary>
        public bool RequestStart(IMeasurement measurement)
        {
            if (measurement == ActiveMeasurement)
                return true;

            if (ActiveMeasurement?.Running ?? false)
                return false;

            ActiveMeasurement = measurement;

            return true;
        }

        /// <summary>
        /// Monitor activity is always allowed and never becomes the active measurement.
        /// </summary>
        public bool RequestStart(IMonitorActivity monitorActivity) => true;

        public void StopMeasurement(IMeasurement measurement)
        {
            // A stop from any measurement other than the active one is ignored and sends no reset.
            if (ActiveMeasurement != measurement)
                return;

            ActiveMeasurement = null;

            resetAll.Reset();
        }

        public IMeasurement ActiveMeasurement { get; private set; }
    }
}
