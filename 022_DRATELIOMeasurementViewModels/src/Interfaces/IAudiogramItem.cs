/*
 * Describes one audiogram data point: its position and value, the ear, colour and test settings it
 * belongs to, its status and input type, and the strategy that connects it to other items.
 */
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.MeasurementViewModels.Interfaces
{
    public interface IAudiogramItem
    {
        int Position { get; }

        int Value { get; }

        EarSide EarSide { get; }

        Color Color { get; }

        ConductionTypes ConductionType { get; }

        bool HasMask { get; }

        SubMeasurementTypesEnum SubMeasurementType { get; }

        ConditionEnum Condition { get; }

        ToneAudiometryStatus Status { get; }

        InputTypesEnum InputType { get; }

        IConnectionStrategy<IAudiogramItem> ConnectionStrategy { get; }
    }
}
