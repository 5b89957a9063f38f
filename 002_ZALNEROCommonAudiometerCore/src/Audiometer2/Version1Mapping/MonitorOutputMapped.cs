/*
 * Forwards every monitor-output member one to one to another IMonitorOutput and keeps no state of
 * its own.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class MonitorOutputMapped : IMonitorOutput
    {
        /// <summary>
        /// Every getter reads this object on each call, so nothing is cached in the adapter.
        /// </summary>
        private readonly IMonitorOutput mainMonitorOutput;

        public MonitorOutputMapped(IMonitorOutput mainMonitorOutput)
        {
            this.mainMonitorOutput = mainMonitorOutput;
        }

        public IEnumerable<MonitorOutput> SupportedOutputs
        {
            get
            {
                return mainMonitorOutput.SupportedOutputs;
            }
        }

        /// <summary>
        /// The chosen output is not checked against SupportedOutputs here.
        /// </summary>
        public MonitorOutput Output
        {
            get
            {
                return mainMonitorOutput.Output;
            }
            set
            {
                mainMonitorOutput.Output = value;
            }
        }

        public bool SupportsExternalInput
        {
            get
            {
                return mainMonitorOutput.SupportsExternalInput;
            }
        }

        /// <summary>
        /// The mask is passed through as given; this adapter does not check SupportsExternalInput
        /// before writing it.
        /// </summary>
        public int ExternalInputMask
        {
            get
            {
                return mainMonitorOutput.ExternalInputMask;
            }
            set
            {
                mainMonitorOutput.ExternalInputMask = value;
            }
        }

        public bool SupportsMasterVolume
        {
            get
            {
                return mainMonitorOutput.SupportsMasterVolume;
            }
        }

        /// <summary>
        /// Written without checking SupportsMasterVolume and without clamping the value.
        /// </summary>
        public double MasterVolume
        {
            get
            {
                return mainMonitorOutput.MasterVolume;
            }
            set
            {
                mainMonitorOutput.MasterVolume = value;
            }
        }

        public bool SupportsMonitorRouting
        {
            get
            {
                return mainMonitorOutput.SupportsMonitorRouting;
            }
        }

        /// <summary>
        /// Likewise written without consulting SupportsMonitorRouting.
        /// </summary>
        public MonitorRouting MonitorRouting
        {
            get
            {
                return mainMonitorOutput.MonitorRouting;
            }
            set
            {
                mainMonitorOutput.MonitorRouting = value;
            }
        }
    }
}
