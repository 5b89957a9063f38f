/*
 * One measuring input of a device measurement and the correction applied to it.
 */
using ZALNERO.Common.GeneralHardware.HitRem;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.HitRem
{
    public interface IMeasureInputControl
    {
        IInput Input { get; set; }

        void SendCalibration(CorrectionCurve correction);
    }
}
