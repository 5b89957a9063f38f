/*
 * Holds five read-only audiogram display flags, set once through the constructor, and derives from
 * the three masking flags one combined value.
 */
namespace DRATELIO.MeasurementViewModels.Class
{
    public class AudiogramOptions
    {
        public AudiogramOptions(bool showAirConductionMask, bool showBoneConductionMask, bool showInsertPhonesConductionMask, bool showPureToneAverages, bool showHighFrequencies)
        {
            ShowAirConductionMask = showAirConductionMask;
            ShowBoneConductionMask = showBoneConductionMask;
            ShowInsertPhonesConductionMask = showInsertPhonesConductionMask;
            ShowPureToneAverages = showPureToneAverages;
            ShowHighFrequencies = showHighFrequencies;
        }

        public bool ShowAirConductionMask { get; }

        public bool ShowBoneConductionMask { get; }

        public bool ShowInsertPhonesConductionMask { get; }

        public bool ShowPureToneAverages { get; }

        public bool ShowHighFrequencies { get; }

        /// <summary>
        /// True when any of the air, bone or insert-phone mask flags is set, for example (false,
        /// true, false) gives true; the pure-tone average and high-frequency flags have no effect
        /// here.
        /// </summary>
        public bool ShowMask => ShowAirConductionMask || ShowBoneConductionMask || ShowInsertPhonesConductionMask;
    }
}
