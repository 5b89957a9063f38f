/*
 * Presents a monitor output of the hardware to the audiometer's users. The routing and volume they
 * set are kept here and written to the hardware while the audiometer is running; when it starts,
 * they are written again over the reset hardware.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    internal class MonitorOutputFacade : IMonitorOutput
    {
        private readonly IMonitorOutput control;
        /// <summary>
        /// Only OnRunningChanged sets this, so it stays false until the first notification. Until
        /// then setters only store their value.
        /// </summary>
        private bool running;
        private MonitorOutput output;
        private int externalInputMask;
        private double masterVolume;
        private MonitorRouting monitorRouting;

        /// <summary>
        /// The main monitor output, or null when the hardware has none.
        /// </summary>
        public static IMonitorOutput CreateMain(IAudiometerControl audiometerControl, ref Action<bool> onRunningChanged)
        {
            // Entry 0 of MonitorOutputs is taken as the main output.
            return Create(audiometerControl.MonitorOutputs[0], ref onRunningChanged);
        }

        /// <summary>
        /// The assistant's monitor output, or null when the hardware has none.
        /// </summary>
        public static IMonitorOutput CreateAssistant(IAudiometerControl audiometerControl, ref Action<bool> onRunningChanged)
        {
            return Create(audiometerControl.AssistantMonitorOutput, ref onRunningChanged);
        }

        /// <summary>
        /// A null control gives a null facade, and nothing is subscribed for it.
        /// </summary>
        private static IMonitorOutput Create(IMonitorOutput control, ref Action<bool> onRunningChanged)
        {
            if (control == null)
                return null;

            var facade = new MonitorOutputFacade(control);
            // onRunningChanged is passed by ref so that the += lands in the caller's own delegate
            // variable. The facade reaches the hardware only once that variable is invoked with
            // true.
            onRunningChanged += facade.OnRunningChanged;
            return facade;
        }

        private MonitorOutputFacade(IMonitorOutput control)
        {
            // Stored values start from the hardware's current ones. A setting nobody changes is
            // therefore written back unchanged at start.
            this.control = control;
            output = control.Output;
            externalInputMask = control.ExternalInputMask;
            masterVolume = control.MasterVolume;
            monitorRouting = control.MonitorRouting;
        }

        public IEnumerable<MonitorOutput> SupportedOutputs => control.SupportedOutputs;

        public bool SupportsExternalInput => control.SupportsExternalInput;

        public bool SupportsMasterVolume => control.SupportsMasterVolume;

        public bool SupportsMonitorRouting => control.SupportsMonitorRouting;

        public MonitorOutput Output
        {
            get { return output; }
            set
            {
                output = value;
                if (running)
                    control.Output = value;
            }
        }

        public int ExternalInputMask
        {
            get { return externalInputMask; }
            set
            {
                externalInputMask = value;
                if (running)
                    control.ExternalInputMask = value;
            }
        }

        public double MasterVolume
        {
            get { return masterVolume; }
            set
            {
                masterVolume = value;
                if (running)
                    control.MasterVolume = value;
            }
        }

        public MonitorRouting MonitorRouting
        {
            get { return monitorRouting; }
            set
            {
                monitorRouting = value;
                if (running)
                    control.MonitorRouting = value;
            }
        }

        private void OnRunningChanged(bool isRunning)
        {
            running = isRunning;
            // Nothing is written on stop. Values set while stopped are only stored, and they take
            // effect at the next start.
            if (!isRunning)
                return;

            // Output is always written at start, while the other three are sent only when the
            // hardware reports support for them.
            control.Output = output;
            if (SupportsExternalInput)
                control.ExternalInputMask = externalInputMask;
            if (SupportsMasterVolume)
                control.MasterVolume = masterVolume;
            if (SupportsMonitorRouting)
                control.MonitorRouting = monitorRouting;
        }
    }
}
