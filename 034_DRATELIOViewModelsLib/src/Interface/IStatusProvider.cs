/*
 * Gives a measurement status both as an enum and as localized text.
 */
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IStatusProvider
    {
        MeasurementStatusEnum Status { get; }
        string LocalizedStatus { get; }
    }
}
