/*
 * An on/off switch and a level for the measurement monitor.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IMonitor
    {
        bool Active { get; set; }
        double Level { get; set; }
    }
}
