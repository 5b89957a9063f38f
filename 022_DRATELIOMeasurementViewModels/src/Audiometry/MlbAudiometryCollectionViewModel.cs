/*
 * Collects the MLB tests for one ear and pairs them with a device view model for that ear, so a
 * view can draw them and toggle their diagram legend. The tests are filtered and copied into an
 * array when the object is built. Later changes to the source sequence are not seen.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class MlbAudiometryCollectionViewModel : EarMeasurementViewModel, IDiagramLegendPresenter
    {
        public MlbAudiometryCollectionViewModel(IEnumerable<Mlb> mlbs, EarSide earSide, DeviceViewModel deviceViewModel)
        {
            this.EarSide = earSide;
            // Only tests whose EarSide equals the requested side are kept. The list may be empty,
            // and then HasData is false.
            this.Models = mlbs.Where(t => earSide == t.EarSide).ToArray();
            this.DeviceViewModel = new AudiometryDeviceViewModel(deviceViewModel, MeasurementTypeEnum.Mlb, earSide);
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Mlb;
        public override EarSide EarSide { get; }
        public Mlb[] Models { get; }
        public override bool HasData => Models.Any();
        public AudiometryDeviceViewModel DeviceViewModel { get; }

        /// <summary>
        /// Legend calls go to the device view model's legend, so every presenter built for the same
        /// device and ear behaves the same way.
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
