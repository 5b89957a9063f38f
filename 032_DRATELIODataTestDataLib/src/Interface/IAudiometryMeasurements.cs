/*
 * Read-only view of audiometry results, which TestDataBuilder fills through
 * AudiometryMeasurements. It exposes the tone curves, flags for thresholds and manual or automatic
 * testing, and display settings that are nullable, so an implementation can report none.
 */
using System.Collections.Generic;
using DRATELIO.Data.TestDataLib.Audiometry;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Interface
{
    /// <summary>
    /// Interface declaration IAudiometryMeasurements
    /// </summary>
    public interface IAudiometryMeasurements : IMeasurements
    {
        IEnumerable<Tone> ToneAudiometries { get; }
        bool HasManualToneAudiometry { get; }
        bool HasAutomaticToneAudiometry { get; }
        bool HasThresholds { get; }
        DisplayTypeEnum? DisplayType { get; }
        AudiogramSymbolSetEnum? SymbolSet { get; }
        BCLineStyleEnum? BoneLineStyle { get; }
    }
}
