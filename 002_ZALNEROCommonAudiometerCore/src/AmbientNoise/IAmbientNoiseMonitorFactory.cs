/*
 * Builds the ambient noise monitor of a device for an audiometer. The monitor takes its input
 * channel from the audiometer's index provider and may follow the audiometer's running state,
 * whose event it gets by reference.
 */
using System;
using ZALNERO.Common.GeneralHardware.SoundRoom;

namespace ZALNERO.Common.AudiometerCore.AmbientNoise
{
    public interface IAmbientNoiseMonitorFactory
    {
        IAmbientNoiseMonitor Create(IHardwareIndexProvider hardwareIndexProvider, ref Action<bool> onRunningChanged);
    }
}
