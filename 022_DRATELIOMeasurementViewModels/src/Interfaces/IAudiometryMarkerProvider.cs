/*
 * Supplies audiogram markers for one symbol set: one marker chosen by ear, conduction, condition,
 * sub-measurement type, status and masking, and a separate no-response legend marker.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;

namespace DRATELIO.MeasurementViewModels.Interfaces
{
    public interface IAudiometryMarkerProvider
    {
        AudiogramSymbolSetEnum AudiogramSymbolSet { get; }

        MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType, ConditionEnum conditionEnum, SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask);

        MarkerItem GetLegendNrMarkerItem(EarSide earSide);
    }
}
