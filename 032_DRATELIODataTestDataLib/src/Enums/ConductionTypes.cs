/*
 * Condition of a Tone and its conduction type; Undefined is -1, so Unaided is 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum ConditionEnum
    {
        Undefined = -1,
        Unaided,
        Aided
    }

    public enum ConductionTypes
    {
        AC,
        BC,
        FF,
        IP,
        None,
    }
}
