/*
 * Passes every request to an index provider, and registers each resource user so that it counts
 * as muted while its audiometer is not running: a stopped audiometer holds no hardware channel
 * against another user.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    internal sealed class HardwareIndexProviderRunningWrapper : IHardwareIndexProvider
    {
        private readonly IHardwareIndexProvider provider;
        /// <summary>
        /// isRunning is called again on every Mute read rather than once at registration, so a
        /// registered user's mute follows the audiometer as it starts and stops.
        /// </summary>
        private readonly Func<bool> isRunning;

        public HardwareIndexProviderRunningWrapper(IHardwareIndexProvider provider, Func<bool> isRunning)
        {
            this.provider = provider;
            this.isRunning = isRunning;
        }

        public void AddResourceUser(IHardwareResourceUser resourceUser)
        {
            // The provider keeps only the wrapper, so every Mute it reads goes through the running
            // check. All other members pass straight to the wrapped user.
            provider.AddResourceUser(new RunningResourceUser(resourceUser, isRunning));
        }

        public int GetOutputIndex(OutputTransducer outputTransducer, int currentIndex)
        {
            return provider.GetOutputIndex(outputTransducer, currentIndex);
        }

        public int GetInputIndex(SignalType signal, int inputCalibrationOffset)
        {
            return provider.GetInputIndex(signal, inputCalibrationOffset);
        }

        public IEnumerable<int> GetInputIndexes(SignalType signalType)
        {
            return provider.GetInputIndexes(signalType);
        }

        public int GetInputCalibrationOffset(int index)
        {
            return provider.GetInputCalibrationOffset(index);
        }

        private sealed class RunningResourceUser : IHardwareResourceUser
        {
            private readonly IHardwareResourceUser user;
            private readonly Func<bool> isRunning;

            public RunningResourceUser(IHardwareResourceUser user, Func<bool> isRunning)
            {
                this.user = user;
                this.isRunning = isRunning;
            }

            public int HardwareOutputIndex => user.HardwareOutputIndex;
            public int HardwareInputIndex => user.HardwareInputIndex;
            public int VuMeterOffset => user.VuMeterOffset;
            /// <summary>
            /// While stopped the user counts as muted whatever it reports, so its channel can be
            /// taken by another request. While running, the user's own Mute decides. Because
            /// isRunning() is tested first, user.Mute is not read while stopped.
            /// </summary>
            public bool Mute => !isRunning() || user.Mute;
            public SignalType SignalType => user.SignalType;
            public void ResetHardwareOutputIndex() { user.ResetHardwareOutputIndex(); }
            public void ResetHardwareInputIndex() { user.ResetHardwareInputIndex(); }
        }
    }
}
