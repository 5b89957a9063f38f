/*
 * Maps an OaeSymbolEnum value to the marker item that draws it.
 */
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Oae;

namespace DRATELIO.MeasurementViewModels.Interfaces
{
    public interface IOaeMarkerProvider
    {
        MarkerItem GetMarkerItem(OaeSymbolEnum symbol);
    }
}
