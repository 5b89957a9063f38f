/*
 * A monitor that lets the operator listen to outputs: on/off, level, and one switch per output.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IMonitorControl
    {
        bool On { get; set; }

        double Level { get; set; }

        bool this[int output] { get; set; }

        event LevelChangedDelegate LevelChanged;
    }
}
