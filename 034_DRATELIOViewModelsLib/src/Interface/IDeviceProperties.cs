/*
 * Holds settable device properties. Most are nullable, so a value can stay unknown.
 * IsBcAndMaskingSupported is a plain bool and so is always true or false.
 */
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDeviceProperties
    {
        string Name { get; set; }
        AudiogramSymbolSetEnum? AudiogramSymbolSet { get; set; }
        DisplayTypeEnum? DisplayType { get; set; }
        bool? EarSideIsInterchanged { get; set; }
        bool? TympanometryIsUncompensated { get; set; }
        bool? IsSettingsTransferSupported { get; set; }
        bool IsBcAndMaskingSupported { get; set; }
        bool? IsSoundFieldSpeakerCalibrated { get; set; }
        bool? SupportsOtherSubMeasurementTypes { get; set; }
        bool? IsBinauralSupported { get; set; }
    }
}
