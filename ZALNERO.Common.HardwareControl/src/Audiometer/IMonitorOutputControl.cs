/*
 * A monitor output of the device together with the monitor that feeds it.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IMonitorOutputControl : IMonitorOutput
    {
        IMonitorControl Monitor { get; }
    }
}
