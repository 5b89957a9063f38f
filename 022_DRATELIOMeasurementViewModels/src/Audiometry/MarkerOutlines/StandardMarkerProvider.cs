/*
 * Provides the International symbol set by using the base class's marker selection and outlines
 * unchanged.
 */
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Common.TestData.Enums;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    internal class StandardMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        #region Public Methods

        public AudiogramSymbolSetEnum AudiogramSymbolSet => AudiogramSymbolSetEnum.International;
        public MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType,
            Common.TestData.Enums.ConditionEnum conditionEnum, SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask)
        {
            // No outline property is overridden here, so the compiler requires
            // MarkerProviderBase's outline members to be non-abstract. GetDefaultMarkerItem
            // therefore sees the base definitions.
            return GetDefaultMarkerItem(earSide, conductionType, conditionEnum, subMeasurementTypes, status, hasMask);
        }

        #endregion
    }
}
