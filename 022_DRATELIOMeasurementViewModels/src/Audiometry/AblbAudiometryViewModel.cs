/*
 * Wraps one Ablb measurement for display. The public constructor copies its intensity pairs and
 * formats its frequency. The protected one builds an audiometry device view model fixed to the
 * Ablb type and BTE ear side. Legend show, hide and toggle requests are passed straight to that
 * device view model's legend.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class AblbAudiometryViewModel : EarMeasurementViewModel, IDiagramLegendPresenter
    {
        #region Constructors

        /// <summary>
        /// Chains to the protected constructor first, so DeviceViewModel already exists before the
        /// measurement data is read.
        /// </summary>
        public AblbAudiometryViewModel(Ablb ablbAudiometry, DeviceViewModel deviceViewModel) : this(deviceViewModel)
        {
            // ToArray builds a new array, so adding to or removing from the source collection
            // afterwards does not change IntensityPairs.
            IntensityPairs = ablbAudiometry.IntensityPairs.ToArray();
            LocalizedFrequency = ablbAudiometry.Frequency.ToKSuffixNumberString() ?? "";
        }

        protected AblbAudiometryViewModel(DeviceViewModel deviceViewModel)
        {
            DeviceViewModel = new AudiometryDeviceViewModel(deviceViewModel, MeasurementTypeEnum.Ablb, EarSide.BTE);
        }

        #endregion

        #region Properties

        public virtual string LocalizedFrequency { get; }
        public virtual IntensityPair[] IntensityPairs { get; }
        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Ablb;
        public override EarSide EarSide => EarSide.BTE;

        public AudiometryDeviceViewModel DeviceViewModel { get; }

        #endregion

        #region Methods

        public void ToggleDiagramLegend()
        {
            DeviceViewModel.LegendViewModel.ToggleDiagramLegend();
        }

        public void ShowHideDiagramLegend(bool show)
        {
            DeviceViewModel.LegendViewModel.ShowHideDiagramLegend(show);
        }

        #endregion
    }
}
