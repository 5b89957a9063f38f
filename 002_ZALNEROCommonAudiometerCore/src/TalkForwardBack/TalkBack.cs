/*
 * Holds the talk-back level and on/off state, and passes them to the control only while the parent
 * device is running. It subscribes to the parent's running-changed action at construction. Each
 * change records the running state, reapplies sound on or off, then re-sends the stored level.
 * Levels are checked against the fixed range 0 to 120.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class TalkBack : ITalkBack
    {
        private readonly ITalkBackControl control;
        private bool parentRunning;
        private double level;
        private bool soundOn;

        public TalkBack(ITalkBackControl control, ref Action<bool> onRunningChanged)
        {
            MinLevel = 0;
            MaxLevel = 120;
            this.control = control;
            // Added first, so the two handlers below already see the new running state.
            onRunningChanged += isRunning => parentRunning = isRunning;
            // Forced, so that when the parent stops (isRunning false) the hardware sound is still
            // switched off.
            onRunningChanged += isRunning => TurnSoundOn(soundOn && isRunning, true);
            onRunningChanged += _ => Level = level;
        }

        public double Level
        {
            get
            {
                return level;
            }

            set
            {
                if (value > MaxLevel)
                {
                    // An out-of-range value throws and leaves the stored level unchanged; for
                    // example, 125 fails against MaxLevel 120.
                    throw new ArgumentOutOfRangeException(string.Format("Unable to set level to {0}, max. level is {1}", value, MaxLevel));
                }

                if (value < MinLevel)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Unable to set level to {0}, min. level is {1}", value, MinLevel));
                }

                level = value;
                // The value is always stored, but it reaches the hardware only when sound is on
                // and the parent is running; otherwise the running-changed handler or SoundOn
                // sends it later.
                if (soundOn && parentRunning)
                {
                    control.Level = level;
                }
            }
        }
        public double MaxLevel { get; }
        public double MinLevel { get; }

        public bool SoundOn
        {
            get
            {
                return soundOn;
            }

            set
            {
                // Called before soundOn is updated, so TurnSoundOn still sees the previous state
                // and can tell that sound is going from on to off.
                TurnSoundOn(value, false);
                soundOn = value;
                if (value)
                {
                    // Re-sends the stored level now that soundOn is true, because level changes
                    // were not pushed to the control while sound was off.
                    Level = level;
                }
            }
        }

        private void TurnSoundOn(bool value, bool forceUpdate)
        {
            try
            {
                // Skipped while the parent is stopped, unless forced by a running-state change.
                if (!parentRunning && !forceUpdate)
                {
                    return;
                }

                if (!value && soundOn)                  // avoid over-driving the audiometer, instead of just turning off the repro_tb level.
                {
                    control.Level = MinLevel;
                }
                else if (value)
                {
                    control.Input = MicrophoneInput.Microphone;
                }

                control.SoundOn = value;
            }
            catch (NotSupportedException)
            {
            }
        }
    }
}
