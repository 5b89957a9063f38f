namespace DRATELIO.Common.TestData.Enums
{
    public enum PulseTypeEnum
    {
        Multi,

        Single,

        Continuous
    }
}
