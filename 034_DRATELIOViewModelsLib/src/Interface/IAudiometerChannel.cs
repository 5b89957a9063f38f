/*
 * Read-only state of one audiometer channel: ear side, level, pulse type, signal type and
 * conduction type.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IAudiometerChannel
    {
        EarSide EarSide { get; }

        double Level { get; }

        PulseTypeEnum PulseType { get; }
        InputTypesEnum SignalType { get; }
        ConductionTypes ConductionType { get; }
    }
}
