/*
 * Drives one hardware monitor, number 1 or 2, of the classic audiometer. On, Level and the list of
 * monitored hardware channels are kept here and written to the hardware while the audiometer is
 * running; InitialUpdate writes them all at Start. An output's monitor switch is on exactly when a
 * monitored channel uses it, and this is recomputed whenever the list or a channel's output index
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore
{
    internal class Monitor : IMonitor
    {
        private readonly Audiometer audiometer;
        private readonly IMonitorControl control;
        private readonly int outputCount;
        private readonly List<HardwareChannel> channels = new List<HardwareChannel>();
        private double level;
        private bool on;

        /// <summary>
        /// Null when the hardware has no monitor with this number.
        /// </summary>
        public static Monitor CreateMonitor(Audiometer audiometer, IHardwareControl hardwareControl, int monitorIdx)
        {
            var monitorControl = Audiometer2.Monitor.GetMonitorControl(hardwareControl, monitorIdx);
            return monitorControl == null
                ? null
                : new Monitor(audiometer, monitorControl, hardwareControl.GetControlInterface<IOutputControl>().NumberOfOutputChannels);
        }

        private Monitor(Audiometer audiometer, IMonitorControl control, int outputCount)
        {
            this.audiometer = audiometer;
            this.control = control;
            this.outputCount = outputCount;
            control.LevelChanged += newLevel => LevelChanged(newLevel);
        }

        public event LevelChangedDelegate LevelChanged = i => { };

        public double Level
        {
            get { return level; }
            set
            {
                level = value;
                if (audiometer.Running)
                    control.Level = value;
            }
        }

        public bool On
        {
            get { return on; }
            set
            {
                on = value;
                if (audiometer.Running)
                    control.On = value;
            }
        }

        public bool GetMonitorStatus(IHardwareChannel hwChannel)
        {
            return channels.Contains(hwChannel as HardwareChannel);
        }

        public void SetMonitorStatus(bool monitorOn, IHardwareChannel hwChannel)
        {
            var channel = hwChannel as HardwareChannel;
            if (channel == null || monitorOn == channels.Contains(channel))
                return;

            if (monitorOn)
            {
                channel.OutputIndexChanged += OnOutputIndexChanged;
                channels.Add(channel);
            }
            else
            {
                channel.OutputIndexChanged -= OnOutputIndexChanged;
                channels.Remove(channel);
            }

            SendUpdate();
        }

        internal void InitialUpdate()
        {
            control.On = on;
            control.Level = level;
            SendUpdate();
        }

        private void OnOutputIndexChanged(HardwareChannel hardwareChannel, int index)
        {
            SendUpdate();
        }

        private void SendUpdate()
        {
            if (!audiometer.Running)
                return;

            var outputIndexes = channels.Select(channel => channel.HardwareOutputIndex).Where(index => index >= 0).ToArray();
            for (int x = 0; x < outputCount; x++)
                control[x] = outputIndexes.Contains(x);
        }
    }
}
