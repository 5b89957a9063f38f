/*
 * The kind of value a Tone curve holds, with Undefined at -1, so HL is 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum SubMeasurementTypesEnum
    {
        Undefined = -1,
        HL,
        MCL,
        UCL
    }
}
