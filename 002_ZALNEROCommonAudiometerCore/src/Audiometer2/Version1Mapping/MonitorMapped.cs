/*
 * Wraps a newer monitor for the legacy interface, forwarding its level and on state and relaying
 * level changes to this object's own LevelChanged event.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class MonitorMapped : IMonitor
    {
        private readonly IMonitor2 main;

        public MonitorMapped(IMonitor2 main)
        {
            this.main = main;
 
            // ReSharper disable AccessToModifiedClosure
            main.LevelChanged += level => LevelChanged(level);
            // ReSharper restore AccessToModifiedClosure
        }

        public double Level
        {
            get
            {
                return main.Level;
            }
            set
            {
                main.Level = value;
            }
        }

        public bool On
        {
            get
            {
                return main.On;
            }
            set
            {
                main.On = value;
            }
        }

        /// <summary>
        /// Starts with an empty handler, so the relay in the constructor can raise it when nobody
        /// has subscribed.
        /// </summary>
        public event LevelChangedDelegate LevelChanged = value => { };

        /// <summary>
        /// The hardware channel must be a HardwareChannelMapped, because the device monitor
        /// receives that adapter's underlying channel. Any other IHardwareChannel implementation
        /// throws InvalidCastException, and GetMonitorStatus unwraps its argument the same way.
        /// </summary>
        public void SetMonitorStatus(bool monitorOn, IHardwareChannel hwChannel)
        {
            main.SetMonitorStatus(monitorOn, ((HardwareChannelMapped) hwChannel).Channel);
        }

        public bool GetMonitorStatus(IHardwareChannel hwChannel)
        {
            return main.GetMonitorStatus(((HardwareChannelMapped) hwChannel).Channel);
        }
    }
}
