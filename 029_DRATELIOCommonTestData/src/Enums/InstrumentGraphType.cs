namespace DRATELIO.Common.TestData.Enums
{
    public enum InstrumentGraphType
    {
        None = -1,

        SNR,

        Value
    }
}
