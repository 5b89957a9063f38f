/*
 * Forwards every legacy talk-forward member to another ITalkForward object: signal type, sound
 * switch, level, level mode, automatic extended range, both outputs, assistant routing, and two
 * events. Event subscriptions are handed to the wrapped object rather than relayed, so this
 * adapter keeps no handlers and no state.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class TalkForwardMapped : ITalkForward
    {
        private readonly ITalkForward mainTalkForward;

        public TalkForwardMapped(ITalkForward mainTalkForward)
        {
            this.mainTalkForward = mainTalkForward;
        }

        public SignalType SignalType
        {
            get
            {
                return mainTalkForward.SignalType;
            }
            set
            {
                mainTalkForward.SignalType = value;
            }
        }

        public bool SoundOn
        {
            get
            {
                return mainTalkForward.SoundOn;
            }
            set
            {
                mainTalkForward.SoundOn = value;
            }
        }

        /// <summary>
        /// The level is written unchanged and is not compared with MaxLevel here; the read-only
        /// MaxLevel comes from the wrapped object.
        /// </summary>
        public double Level
        {
            get
            {
                return mainTalkForward.Level;
            }
            set
            {
                mainTalkForward.Level = value;
            }
        }

        public LevelMode LevelMode
        {
            get
            {
                return mainTalkForward.LevelMode;
            }
            set
            {
                mainTalkForward.LevelMode = value;
            }
        }

        public bool AutoExtendedRange
        {
            get
            {
                return mainTalkForward.AutoExtendedRange;
            }
            set
            {
                mainTalkForward.AutoExtendedRange = value;
            }
        }

        public double MaxLevel
        {
            get
            {
                return mainTalkForward.MaxLevel;
            }
        }

        /// <summary>
        /// Output1 and Output2 are separate settings that are forwarded independently; this adapter
        /// does not stop them from being set to the same transducer.
        /// </summary>
        public OutputTransducer Output1
        {
            get
            {
                return mainTalkForward.Output1;
            }
            set
            {
                mainTalkForward.Output1 = value;
            }
        }

        public OutputTransducer Output2
        {
            get
            {
                return mainTalkForward.Output2;
            }
            set
            {
                mainTalkForward.Output2 = value;
            }
        }

        public bool ActivateAssitantRouting
        {
            get
            {
                return mainTalkForward.ActivateAssitantRouting;
            }
            set
            {
                mainTalkForward.ActivateAssitantRouting = value;
            }
        }

        /// <summary>
        /// Adding or removing a handler acts on the wrapped object's event, so unsubscribing with
        /// the same delegate detaches it there.
        /// </summary>
        public event VuMeterDelegate VuMeterData
        {
            add
            {
                mainTalkForward.VuMeterData += value;
            }
            remove
            {
                mainTalkForward.VuMeterData -= value;
            }
        }

        /// <summary>
        /// MicLevelChanged subscriptions follow the same pass-through path, and no default handler
        /// is kept here.
        /// </summary>
        public event LevelChangedDelegate MicLevelChanged
        {
            add
            {
                mainTalkForward.MicLevelChanged += value;
            }
            remove
            {
                mainTalkForward.MicLevelChanged -= value;
            }
        }
    }
}
