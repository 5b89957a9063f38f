/*
 * Pressure and Time pair; as a struct, it is copied on assignment.
 */
namespace DRATELIO.Common.TestData.Impedance.AdvancedData
{
    public struct OpenCloseListValues
    {
        public double Pressure;

        public int Time;
    }
}
