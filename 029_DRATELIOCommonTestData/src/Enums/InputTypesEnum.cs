namespace DRATELIO.Common.TestData.Enums
{
    public enum InputTypesEnum
    {
        Undefined = -1,

        Tone,

        WarbleTone,

        NB,

        WN,

        SN,

        CD,

        MIC,

        Wavefile1,

        Wavefile2 = 10,

        Aux1 = 8,

        Aux2 = 9,

        PediatricNoise = 11
    }
}
