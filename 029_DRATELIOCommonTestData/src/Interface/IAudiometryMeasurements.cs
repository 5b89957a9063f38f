using System.Collections.Generic;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for audiometry measurements.
    /// </summary>
    public interface IAudiometryMeasurements : IMeasurements
    {
        /// <summary>
        /// Collection of tone audiometry measurements.
        /// </summary>
        IEnumerable<Tone> ToneAudiometries { get; }

        /// <summary>
        /// Collection of speech audiometry measurements.
        /// </summary>
        IEnumerable<Speech> SpeechAudiometries { get; }

        /// <summary>
        /// Collection of quick sin audiometry measurements.
        /// </summary>
        IEnumerable<QuickSin> QuickSinAudiometries { get; }

        /// <summary>
        /// Collection of sisi audiometry measurements.
        /// </summary>
        IEnumerable<Sisi> SisiAudiometries { get; }

        /// <summary>
        /// Collection of ablb audiometry measurements.
        /// </summary>
        IEnumerable<Ablb> AblbAudiometries { get; }

        /// <summary>
        /// Collection of Mlb audiometry measurements.
        /// </summary>
        IEnumerable<Mlb> MlbAudiometries { get; }

        /// <summary>
        /// Collection of ToneDecay audiometry measurements.
        /// </summary>
        IEnumerable<ToneDecay> ToneDecayAudiometries { get; }

        /// <summary>
        /// Collection of Langenbeck audiometry measurements.
        /// </summary>
        IEnumerable<Langenbeck> LangenbeckAudiometries { get; }

        /// <summary>
        /// Calculated pure tone averages.
        /// </summary>
        PureToneAverages PureToneAverages { get; }

        bool HasManualToneAudiometry { get; }

        bool HasAutomaticToneAudiometry { get; }

        bool HasSecondaryManualToneAudiometry { get; }

        /// <summary>
        /// Indicates that at least one threshold has been measured.
        /// </summary>
        bool HasThresholds { get; }

        /// <summary>
        /// Indicates that speech audiometry has been performed.
        /// </summary>
        bool HasSpeechAudiometry { get; }

        /// <summary>
        /// Indicates that there is at least one score.
        /// </summary>
        bool HasScores { get; }

        bool HasPureToneAverages { get; }

        bool HasFreiburgerAudiometry { get; }

        bool HasQuickSinAudiometry { get; }

        bool HasSisiAudiometry { get; }

        bool HasAblbAudiometry { get; }

        bool HasMlbAudiometry { get; }

        bool HasToneDecayAudiometry { get; }

        bool HasLangenbeckAudiometry { get; }

        DisplayTypeEnum? DisplayType { get; }

        AudiogramSymbolSetEnum? SymbolSet { get; }

        BCLineStyleEnum? BoneLineStyle { get; }
    }
}
