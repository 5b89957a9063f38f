/*
 * Produces the ordered legend symbols for one ear side from the measurement type and the device's
 * capability flags. It asks a marker provider for each symbol's shape, points and fill. The
 * provider is chosen once, from the settings' symbol set. GetLegendSymbolViewModels is an
 * iterator, so the flags are read and new view models are built each time its result is
 * enumerated, not when the method is called.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Audiometry.Legend
{
    public class LegendSymbolViewModelCreator
    {
        public LegendSymbolViewModelCreator(AudiometryDeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType)
        {
            DeviceViewModel = deviceViewModel;
            MeasurementType = measurementType;
            // If DeviceViewModel or its settings are null, the default symbol set value is used
            // instead of throwing.
            MarkerProvider = MarkerProviderFactory.GetAudiometryMarkerProvider(DeviceViewModel?.SettingsViewModel?.SymbolSet ?? default);
        }


        internal IAudiometryMarkerProvider MarkerProvider { get; }

        private AudiometryDeviceViewModel DeviceViewModel { get; }

        private MeasurementTypeEnum MeasurementType { get; }


        /// <summary>
        /// These four flags read as false when the device, its information view model or the value
        /// itself is null. A missing device therefore yields only the basic entries.
        /// </summary>
        private bool HasBcAndMaskLegendItems => DeviceViewModel?.InformationViewModel?.IsAudiometryBcAndMaskingSupported == true;

        private bool IsSoundFieldSpeakerCalibrated => DeviceViewModel?.InformationViewModel?.IsSoundFieldSpeakerCalibrated == true;

        private bool SupportsOtherSubMeasurementTypes => DeviceViewModel?.InformationViewModel?.SupportsOtherSubMeasurementTypes == true;

        private bool SupportsAudiometryAided => DeviceViewModel?.InformationViewModel?.IsAudiometryAidedSupported == true;

        public IEnumerable<LegendSymbolViewModel> GetLegendSymbolViewModels(EarSide earSide)
        {
            var condition = ConditionEnum.Unaided;
            var subMeasurementType = SubMeasurementTypesEnum.Hearing;

            // These two measurement types show only the unmasked air conduction symbol, with no
            // no-response entry.
            if (MeasurementType == MeasurementTypeEnum.FastLevel ||
                MeasurementType == MeasurementTypeEnum.ContinuousCheck)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AirConduction, condition, subMeasurementType, false);
                yield break;
            }

            // Four-frequency legends show the masked air conduction symbol followed by the
            // no-response symbol, and nothing else.
            if (MeasurementType == MeasurementTypeEnum.FourFrequency)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AirConduction, condition, subMeasurementType, true);
                yield return CreateNrLegendSymbolViewModel(earSide);
                yield break;

            }

            // The order of the yields sets the legend order. With every flag true the general case
            // yields nine entries: four air and bone variants, two sound field entries, the Left
            // and Right sub-measurement entries and no-response. With no flag true it yields two:
            // air conduction and no-response.
            if (HasBcAndMaskLegendItems)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AirConduction, condition, subMeasurementType, false);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AirConduction, condition, subMeasurementType, true);

                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.BoneConduction, condition, subMeasurementType, false);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.BoneConduction, condition, subMeasurementType, true);
            }
            else
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AirConduction, condition, subMeasurementType, false);
            }

            if (IsSoundFieldSpeakerCalibrated)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.SoundField, condition, subMeasurementType, false);

                // The aided sound field entry also appears for OperatingPreferences when the
                // device reports no aided support, but only inside the calibrated-speaker branch.
                if (SupportsAudiometryAided ||
                    MeasurementTypeEnum.OperatingPreferences == MeasurementType)
                {
                    yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.SoundField, ConditionEnum.Aided, subMeasurementType, false);
                }

            }

            if (SupportsOtherSubMeasurementTypes)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.None, condition, SubMeasurementTypesEnum.Left, false);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.None, condition, SubMeasurementTypesEnum.Right, false);
            }

            // The no-response entry always closes the general list.
            yield return CreateNrLegendSymbolViewModel(earSide);
        }

        private LegendSymbolViewModel CreateNrLegendSymbolViewModel(EarSide earSide)
        {
            // Uses the dedicated no-response marker rather than GetMarkerItem, and passes isNr
            // true so that Label yields the no-response text.
            var markerItem = MarkerProvider.GetLegendNrMarkerItem(earSide);

            return new LegendSymbolViewModel(earSide, SubMeasurementTypesEnum.Hearing, ConductionTypes.None, ConditionEnum.Unaided, false, MarkerType.Custom, markerItem.ScreenPoints.ToPointCollection(), false, true);
        }

        private LegendSymbolViewModel CreateLegendSymbolViewModel(EarSide earSide, ConductionTypes conductionTypes, ConditionEnum condition, SubMeasurementTypesEnum subMeasurementType, bool hasMask)
        {
            // Every regular legend symbol uses the marker for the Responded status.
            var markerItem = MarkerProvider.GetMarkerItem(earSide, conductionTypes, condition, subMeasurementType, ToneAudiometryStatus.Responded, hasMask);

            return new LegendSymbolViewModel(earSide, subMeasurementType, conductionTypes, condition, hasMask, markerItem.Shape, markerItem.ScreenPoints.ToPointCollection(), markerItem.IsFilled, false);
        }
    }
}
