/*
 * Builds the legend entries of an audiogram for one ear. The entries depend on whether the device
 * supports bone conduction and masking, and on the chosen symbol set. If supported, there are four
 * threshold entries: AC and BC, each unmasked and masked. Otherwise there is only unmasked AC. The
 * NR entry always comes last. Each outline comes from MarkerOutlines and is turned into a point
 * collection.
 */
using System.Collections.Generic;
using DRATELIO.Data.TestDataLib;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Audiometry.Legend;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.ViewModelBase;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Class
{
    public class LegendSymbolViewModelCreator
    {
        public LegendSymbolViewModelCreator(AudiometryDeviceViewModel deviceViewModel)
        {
            DeviceViewModel = deviceViewModel;
        }

        private AudiometryDeviceViewModel DeviceViewModel { get; }

        /// <summary>
        /// If the device, its information view model or the flag is null, the result is false. A
        /// null device therefore gives only the AC entry and the NR entry, two entries in all.
        /// </summary>
        private bool HasBcAndMaskLegendItems => DeviceViewModel?.InformationViewModel?.IsAudiometryBcAndMaskingSupported ?? false;

        /// <summary>
        /// This is a lazy iterator, so the capability flag is read when enumeration begins. Each
        /// new enumeration reads it again, which yields five entries or two.
        /// </summary>
        public IEnumerable<LegendSymbolViewModel> GetLegendSymbolViewModels(EarSide earSide)
        {
            if (HasBcAndMaskLegendItems)
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AC, false);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AC, true);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.BC, false);
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.BC, true);
            }
            else
            {
                yield return CreateLegendSymbolViewModel(earSide, ConductionTypes.AC, false);
            }

            yield return CreateNrLegendSymbolViewModel(earSide);
        }

        private LegendSymbolViewModel CreateNrLegendSymbolViewModel(EarSide earSide)
        {
            // A missing settings view model falls back to the enum's default symbol set.
            var symbolSet = DeviceViewModel?.SettingsViewModel?.SymbolSet ?? default(AudiogramSymbolSetEnum);
            var markerItem = MarkerOutlines.GetLegendNrMarkerItem(earSide, symbolSet);

            // The NR entry has a custom marker that is never filled. It is the only entry whose
            // last flag is true.
            return new LegendSymbolViewModel(
                earSide,
                ConductionTypes.NotTested,
                false,
                MarkerType.Custom,
                markerItem.ScreenPoints.ToPointCollection(),
                false,
                true);
        }

        private LegendSymbolViewModel CreateLegendSymbolViewModel(EarSide earSide, ConductionTypes conductionTypes, bool hasMask)
        {
            var symbolSet = DeviceViewModel?.SettingsViewModel?.SymbolSet ?? default(AudiogramSymbolSetEnum);
            // The legend always shows threshold markers, whatever statuses appear in the chart.
            const ToneAudiometryStatus status = ToneAudiometryStatus.Threshold;

            var markerItem = MarkerOutlines.GetMarkerItem(earSide, conductionTypes, status, symbolSet, hasMask);

            // The shape and fill come from the marker item here, unlike the fixed values of the NR
            // entry.
            return new LegendSymbolViewModel(
                earSide,
                conductionTypes,
                hasMask,
                markerItem.Shape,
                markerItem.ScreenPoints.ToPointCollection(),
                markerItem.IsFilled,
                false);
        }
    }
}
