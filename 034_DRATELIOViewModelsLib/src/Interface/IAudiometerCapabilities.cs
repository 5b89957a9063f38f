/*
 * Describes what an audiometer can play: its frequencies, the maximum tone and masking level per
 * frequency, and its supported signal types, with events raised when either maximum list changes.
 */
using System;
using System.Collections.Generic;

using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IAudiometerCapabilities
    {
        IEnumerable<int> AvailableFrequencies { get; }
        IEnumerable<(int frequency, double level)> MaxLevels { get; }
        IEnumerable<(int frequency, double level)> MaxMaskingLevels { get; }
        IEnumerable<ToneSignalTypeEnum> SupportedToneSignalTypes { get; }

        event EventHandler MaxLevelsChanged;
        event EventHandler MaxMaskingLevelsChanged;
    }
}
