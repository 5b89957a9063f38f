/*
 * Tracks a running flag driven by an owner's callback and raises Started or Stopped on each
 * change; the flag is set before either event fires.
 */
using System;

namespace ZALNERO.Common.AudiometerCore {
    internal class RunningState {
        #region Run State
        /// <summary>
        /// The empty default handlers let these events be raised without a null check.
        /// </summary>
        public event Action Started = () => { };
        public event Action Stopped = () => { };
        public bool Running { get; private set; }

        public RunningState(ref Action<bool> onRunningChanged) {
            onRunningChanged += RunningChanged;
        }

        void RunningChanged(bool value) {
            Running = value;
            if (value)
                Started();
            else
                Stopped();
        }

        public static implicit operator bool(RunningState runningState) { return runningState.Running; }
        #endregion
    }
}
