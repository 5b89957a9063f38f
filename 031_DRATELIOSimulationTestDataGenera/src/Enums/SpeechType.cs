/*
 * Internal speech test kinds, with None as the zero default.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    enum SpeechType
    {
        None,
        Speech,
        FreiburgerTest,
    }
}
