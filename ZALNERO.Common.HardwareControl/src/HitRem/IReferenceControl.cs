/*
 * The reference path of a device measurement: the output it drives and the input it listens to.
 */
using ZALNERO.Common.GeneralHardware.HitRem;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.HitRem
{
    public interface IReferenceControl
    {
        ReferenceMethod ReferenceMethod { get; set; }

        double ManualReferenceValue { get; set; }

        IOutput Output { get; set; }

        IInput Input { get; set; }
    }
}
