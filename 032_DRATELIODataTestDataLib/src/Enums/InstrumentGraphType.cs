/*
 * Graph kinds, with None at -1, so SNR is 0 and Value is 1.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum InstrumentGraphType
    {
        None = -1,
        SNR,
        Value
    }
}
