/*
 * Talk-back that, when built, registers the last input channel (input count minus one) with the
 * index provider as held by a placeholder user; with four input channels that is index 3.
 */
using System;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class LockedTalkBack : TalkBack
    {
        public LockedTalkBack(ITalkBackControl control, ref Action<bool> onRunningChanged, IHardwareIndexProvider hardwareIndexProvider, IInputControl inputControl)
            : base(control, ref onRunningChanged)
        {
            hardwareIndexProvider.AddResourceUser(new LockedResourceUser(inputControl.NumberOfInputChannels - 1));
        }
    }
}
