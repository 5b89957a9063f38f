/*
 * Builds a single mixed-ear speech audiogram from two speech audiometry collections.
 * SetupSingleView sets the header, ear side and brush, takes the device and legend from the first
 * non-null collection, then adds one combined series and redraws. The series uses the device
 * settings' symbol set, bone line style and ear-side interchange flag.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Audiometry.Legend;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class SpeechAudiogramViewModel : AudiogramViewModelBase
    {
        public void SetupSingleView(SpeechAudiometryCollectionViewModel lhsViewModel, SpeechAudiometryCollectionViewModel rhsViewModel)
        {
            Header = LanguageReader.Instance.GetString(StringIDEnum.lblTableHeaderLeftRightRear);
            EarSide = EarSide.Mixed;
            HeaderBrush = EarSideBrushes.Both;

            // Runs before AddCombinedSeries, which reads DeviceViewModel.SettingsViewModel.
            AssignDeviceViewModel((lhsViewModel ?? rhsViewModel)?.DeviceViewModel);
            AudiogramLegendViewModel = (lhsViewModel ?? rhsViewModel).DeviceViewModel.LegendViewModel;

            AddCombinedSeries(lhsViewModel, rhsViewModel);
            InvalidatePlot(true);
        }

        protected void AddCombinedSeries(SpeechAudiometryCollectionViewModel lhsViewModel, SpeechAudiometryCollectionViewModel rhsViewModel)
        {
            // The foreground ear side is Left normally and Right when ShowEarSidesInterchanged is
            // set, and both collections' items are passed as one sequence.
            AddSeries(DeviceViewModel.SettingsViewModel.ShowEarSidesInterchanged ? EarSide.Right : EarSide.Left, lhsViewModel == null
                ? rhsViewModel.SpeechAudiometryViewModels.ToAudiogramItems()
                : lhsViewModel.SpeechAudiometryViewModels.Merge(rhsViewModel.SpeechAudiometryViewModels).ToAudiogramItems());
        }

        private void AddSeries(EarSide foregroundEarSide, IEnumerable<IAudiogramItem> audiogramItems)
        {
            var scatterSeriesCollection = SeriesCollection;

            // ToArray evaluates the item sequence once, so the series holds a fixed array rather
            // than a query rerun on each read.
            scatterSeriesCollection.Add(
                new AudiogramSeries(DeviceViewModel.SettingsViewModel.SymbolSet)
                {
                    ItemsSource = audiogramItems.ToArray(),
                    BcLineStyle = DeviceViewModel.SettingsViewModel.BoneLineStyle,
                    ForegroundEarSide = foregroundEarSide,
                    Mapping = AudiogramItemMapping
                });
        }
    }
}
