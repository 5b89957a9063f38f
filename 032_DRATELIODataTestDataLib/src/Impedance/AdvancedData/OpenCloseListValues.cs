/*
 * Pairs a pressure with a time; as a struct it is copied on assignment, and both fields default to
 * zero.
 */
namespace DRATELIO.Data.TestDataLib.Impedance.AdvancedData
{
    public struct OpenCloseListValues
    {
        public double Pressure;
        public int Time;
    }
}
