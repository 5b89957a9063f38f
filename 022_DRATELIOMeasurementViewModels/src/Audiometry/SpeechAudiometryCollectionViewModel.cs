/*
 * Groups the speech-test view models for one ear and pairs them with a device view model, so a
 * view can draw them and toggle their diagram legend. The given sequence is copied into a list
 * when the object is built.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class SpeechAudiometryCollectionViewModel : BaseViewModel, IDiagramLegendPresenter
    {
        public SpeechAudiometryCollectionViewModel(IEnumerable<SpeechAudiometryViewModel> audiometryViewModels, EarSide earSide, DeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType)
        {
            this.SpeechAudiometryViewModels = audiometryViewModels.ToList();
            // Null when the sequence is empty, so callers must check before use.
            this.AnySpeechAudiometryViewModel = this.SpeechAudiometryViewModels.FirstOrDefault();
            this.DeviceViewModel = new AudiometryDeviceViewModel(deviceViewModel, measurementType, earSide);
        }

        /// <summary>
        /// Returns SpAudiometry no matter which measurementType was passed in; that argument only
        /// reaches the device view model.
        /// </summary>
        public virtual MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.SpAudiometry;
        public SpeechAudiometryViewModel AnySpeechAudiometryViewModel { get; }
        public AudiometryDeviceViewModel DeviceViewModel { get; }
        public IEnumerable<SpeechAudiometryViewModel> SpeechAudiometryViewModels { get; }

        /// <summary>
        /// Legend calls go to the device view model's legend.
        /// </summary>
        public void ToggleDiagramLegend()
        {
            this.DeviceViewModel.LegendViewModel.ToggleDiagramLegend();
        }

        public void ShowHideDiagramLegend(bool show)
        {
            this.DeviceViewModel.LegendViewModel.ShowHideDiagramLegend(show);
        }
    }
}
