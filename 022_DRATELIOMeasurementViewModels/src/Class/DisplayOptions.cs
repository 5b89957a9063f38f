/*
 * Immutable-looking presets of what a measurement view shows or skips, plus a cloning step that
 * lets extension methods derive variants without altering the shared static instances. Render and
 * Report build a fresh clone on every access, while the other presets are single shared objects.
 */
namespace DRATELIO.MeasurementViewModels.Class
{
    using System.Diagnostics.CodeAnalysis;
    using SybeNo.Class;

    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class DisplayOptions
    {
        public DisplayOptions(bool skipReflexes, bool skipMask, bool skipPureToneAverages, bool hideBottomInfo, bool? hideGradesOfHearingLoss = null)
        {
            SkipReflexes = skipReflexes;
            SkipMask = skipMask;
            SkipPureToneAverages = skipPureToneAverages;
            HideBottomInfo = hideBottomInfo;
            HideGradesOfHearingLoss = hideGradesOfHearingLoss;                      
        }

        /// <summary>
        /// Shared singletons: setting HideGradesOfHearingLoss on one of these changes it for every
        /// caller using that preset, which is why the With methods clone first.
        /// </summary>
        public static DisplayOptions Default { get; } = new DisplayOptions(false, false, false, false);

        /// <summary>
        /// Skips reflexes and hides the bottom info, but keeps mask and pure-tone averages.
        /// </summary>
        public static DisplayOptions PrintTympReflex { get; } = new DisplayOptions(true, false, false, true);

        /// <summary>
        /// Each read yields a new object equal to Default with HideGradesOfHearingLoss set to true.
        /// </summary>
        public static DisplayOptions Render => Default.WithoutGradesOfHearingLoss();

        public static DisplayOptions Print { get; } = new DisplayOptions(false, false, false, true);

        public static DisplayOptions Report => Print.WithoutGradesOfHearingLoss();

        public static DisplayOptions CompareAudiometry { get; } = new DisplayOptions(false, true, true, false);

        public bool SkipReflexes { get; }
        public bool SkipMask { get; }
        public bool SkipPureToneAverages { get; }
        public bool SkipHighFrequencies { get; internal set; }
        public bool HideBottomInfo { get; }
        public bool? HideGradesOfHearingLoss { get; set; }

        public DisplayOptions Clone()
        {
            // The constructor cannot take SkipHighFrequencies or HideGradesOfHearingLoss, so those
            // values reach the clone only through CopyPropertiesTo.
            DisplayOptions clone = new DisplayOptions(SkipReflexes, SkipMask, SkipPureToneAverages, HideBottomInfo);
            this.CopyPropertiesTo(clone);
            return clone;
        }
    }
}
