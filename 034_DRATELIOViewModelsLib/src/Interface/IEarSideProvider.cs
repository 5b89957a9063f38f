/*
 * Gives an ear side both as an enum and as localized text.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IEarSideProvider
    {
        EarSide EarSide { get; }
        string LocalizedEarSide { get; }
    }
}
