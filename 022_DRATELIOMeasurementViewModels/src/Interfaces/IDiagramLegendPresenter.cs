/*
 * Declares legend show, hide and toggle operations; without a modifier it is internal.
 */
using DRATELIO.ViewModelsLib;

namespace DRATELIO.MeasurementViewModels.Interfaces
{
    interface IDiagramLegendPresenter
    {
        void ToggleDiagramLegend();

        void ShowHideDiagramLegend(bool show);
    }
}
