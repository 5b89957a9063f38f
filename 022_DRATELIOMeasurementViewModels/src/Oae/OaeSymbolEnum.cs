/*
 * Lists three Oae symbols: each ear's emission and the noise floor.
 */
namespace DRATELIO.MeasurementViewModels.Oae
{
    public enum OaeSymbolEnum
    {
        LeftEmission,
        RightEmission,
        NoiseFloor
    }
}
