/*
 * Event signatures of the classic audiometer's channels, free-field mode and wave file handler.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    internal delegate void FreeFieldModeChangedDelgate(FreeFieldMode freeFieldMode);

    internal delegate void OutputIndexChangedDelegate(HardwareChannel hardwareChannel, int index);

    internal delegate void MicLevelChangedDeleagte(double level);

    internal delegate void WaveFileAtEndDelegate();
}
