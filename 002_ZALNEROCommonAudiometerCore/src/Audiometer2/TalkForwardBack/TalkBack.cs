/*
 * Drives the patient-to-operator speech path through a talk-back control. The requested level and
 * on/off flag are kept locally and written to the hardware only while the shared RunningState
 * reports running. When sound is on, the Started and Stopped handlers replay the on or off
 * sequence, so the hardware follows the wanted state across run-state changes.
 */
using System;
using ZALNERO.Common.CommonTools.EventTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.TalkForwardBack
{
    internal class TalkBack : ITalkBack
    {
        private readonly HardwareControl.Audiometer.ITalkBackControl control;
        private readonly RunningState runningState;
        private double level;
        private bool soundOn;

        public TalkBack(HardwareControl.Audiometer.ITalkBackControl control, RunningState runningState)
        {
            this.control = control;
            this.runningState = runningState;
            MinLevel = 0;
            MaxLevel = 120;

            // Each handler is wrapped with a soundOn condition. A restart therefore reapplies
            // input, sound and level without the caller setting SoundOn again.
            runningState.Started += DelegateHelper.InvokeIf(() => soundOn, TurnOn);
            runningState.Stopped += DelegateHelper.InvokeIf(() => soundOn, TurnOff);
        }

        public double Level
        {
            get { return level; }
            set
            {
                // An out-of-range value throws and leaves the stored level unchanged. An in-range
                // value is always stored but reaches the hardware only while sound is on and
                // running; for example, 60 set while sound is off is sent later by TurnOn.
                if (value > MaxLevel)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Unable to set level to {0}, max. level is {1}", value, MaxLevel));
                }
                if (value < MinLevel)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Unable to set level to {0}, min. level is {1}", value, MinLevel));
                }
                level = value;
                if (soundOn && runningState.Running)
                {
                    control.Level = level;
                }
            }
        }

        public double MaxLevel { get; private set; }

        public double MinLevel { get; private set; }

        public bool SoundOn
        {
            get { return soundOn; }
            // There is no equality check, so assigning the same value again repeats the whole on
            // or off sequence.
            set { TurnOn(value); }
        }

        private void TurnOn(bool value)
        {
            soundOn = value;
            if (value)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        private void TurnOff()
        {
            try
            {
                if (!runningState.Running)
                {
                    return;
                }
                // The level drops to MinLevel before sound is switched off. A
                // NotSupportedException from the control is swallowed, which makes the call a
                // no-op on hardware without this feature.
                control.Level = MinLevel;
                control.SoundOn = false;
            }
            catch (NotSupportedException)
            {
            }
        }

        private void TurnOn()
        {
            try
            {
                if (!runningState.Running)
                {
                    return;
                }
                control.Input = MicrophoneInput.Patient;
                control.SoundOn = true;
                // Assigning the stored level runs the setter again. This time it writes to the
                // control, because soundOn is already true and the running check has just passed.
                Level = level;
            }
            catch (NotSupportedException)
            {
            }
        }
    }
}
