/*
 * The Typ of a session head row: impedance, tone audiometry or speech audiometry.
 */
namespace DratelioDatabase.Enums
{
    public enum MeasurementType
    {
        I,
        T,
        S
    }
}
