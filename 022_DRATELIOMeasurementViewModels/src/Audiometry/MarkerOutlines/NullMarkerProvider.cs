/*
 * Provides the None symbol set, which returns the base class's empty marker whatever is asked for.
 */
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Common.TestData.Enums;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    internal class NullMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        #region Public Methods

        public AudiogramSymbolSetEnum AudiogramSymbolSet => AudiogramSymbolSetEnum.None;
        public MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType,
            Common.TestData.Enums.ConditionEnum conditionEnum, SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask)
        {
            // Every argument is ignored, and the default selection path in the base class is never
            // entered.
            return NewEmptyMarker;
        }

        #endregion
    }
}
