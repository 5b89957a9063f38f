/*
 * Three values; None is 0, so an unset field reads None.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum ReasonForIncompleteOutcome
    {
        None,

        CouldNotTest,

        Invalid
    }
}
