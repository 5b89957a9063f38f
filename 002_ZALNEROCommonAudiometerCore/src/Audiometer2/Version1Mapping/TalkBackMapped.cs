/*
 * Forwards the talk-back level, its limits and the sound switch to another ITalkBack object, with
 * no state of its own.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class TalkBackMapped : ITalkBack
    {
        private readonly ITalkBack mainTalkBack;

        public TalkBackMapped(ITalkBack mainTalkBack)
        {
            this.mainTalkBack = mainTalkBack;
        }

        /// <summary>
        /// Values outside MinLevel to MaxLevel are not clamped here; they reach the wrapped object
        /// unchanged.
        /// </summary>
        public double Level
        {
            get
            {
                return mainTalkBack.Level;
            }
            set
            {
                mainTalkBack.Level = value;
            }
        }

        public double MaxLevel
        {
            get
            {
                return mainTalkBack.MaxLevel;
            }
        }
        
        public double MinLevel
        {
            get
            {
                return mainTalkBack.MinLevel;
            }
        }

        /// <summary>
        /// Reads the wrapped object on every call, so it reflects changes made there directly.
        /// </summary>
        public bool SoundOn
        {
            get
            {
                return mainTalkBack.SoundOn;
            }
            set
            {
                mainTalkBack.SoundOn = value;
            }
        }
    }
}
