/*
 * Forwards the intercom signal type, sound switch and events to another ITalkForwardIntercom
 * object.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class TalkForwardIntercomMapped : ITalkForwardIntercom
    {
        private readonly ITalkForwardIntercom mainForwardIntercom;

        public TalkForwardIntercomMapped(ITalkForwardIntercom mainForwardIntercom)
        {
            this.mainForwardIntercom = mainForwardIntercom;
        }

        public SignalType SignalType
        {
            get
            {
                return mainForwardIntercom.SignalType;
            }
            set
            {
                mainForwardIntercom.SignalType = value;
            }
        }

        public bool SoundOn
        {
            get
            {
                return mainForwardIntercom.SoundOn;
            }
            set
            {
                mainForwardIntercom.SoundOn = value;
            }
        }

        /// <summary>
        /// Subscriptions are passed straight to the wrapped object instead of being relayed, so the
        /// handlers are stored there. Removing the same delegate here detaches it there.
        /// </summary>
        public event VuMeterDelegate VuMeterData
        {
            add
            {
                mainForwardIntercom.VuMeterData += value;
            }
            remove
            {
                mainForwardIntercom.VuMeterData -= value;
            }
        }

        /// <summary>
        /// No empty default handler exists here, unlike the relayed events in MonitorMapped;
        /// raising the event is left entirely to the wrapped object.
        /// </summary>
        public event LevelChangedDelegate MicLevelChanged
        {
            add
            {
                mainForwardIntercom.MicLevelChanged += value;
            }
            remove
            {
                mainForwardIntercom.MicLevelChanged -= value;
            }
        }
    }
}
