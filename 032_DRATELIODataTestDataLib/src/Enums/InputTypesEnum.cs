/*
 * Signal types for thresholds and masking; numbering starts at -1, so Tone is 0, as the trailing
 * comments give each member's value.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    /// <summary>
    /// The InputTypeEnum has to have the same numeric values as the DratelioBasicDataLibrary.DataInterface.pInout Enum.
    /// </summary>
    public enum InputTypesEnum
    {
        Undefined = -1,
        Tone,           //0
        WarbleTone,     //1
        NB,             //2
        WN,             //3
        SN,             //4
        CD,             //5
        MIC,            //6
        Wavefile        //7
    }
}
