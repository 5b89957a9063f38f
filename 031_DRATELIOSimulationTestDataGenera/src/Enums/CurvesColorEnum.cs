/*
 * Curve colour choices for the swallow and Valsalva curves.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    public enum CurvesColorEnum
    {
        Swallow,
        Valsalva
    }
}
