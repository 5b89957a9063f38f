/*
 * A talk-back that, once the base constructor has run, registers a locked resource user for the
 * last input channel index; for example, four input channels register index 3.
 */
using ZALNERO.Common.AudiometerCore.TalkForwardBack;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.TalkForwardBack
{
    internal class LockedTalkBack : TalkBack
    {
        public LockedTalkBack(
            ITalkBackControl control,
            RunningState runningState,
            IHardwareIndexProvider hardwareIndexProvider,
            IInputControl inputControl) : base(control, runningState)
        {
            hardwareIndexProvider.AddResourceUser(new LockedResourceUser(inputControl.NumberOfInputChannels - 1));
        }
    }
}
