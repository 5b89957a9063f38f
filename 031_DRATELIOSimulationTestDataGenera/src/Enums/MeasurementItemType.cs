/*
 * Measurement item kinds from Air to MCL, with Air as zero.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    public enum MeasurementItemType
    {
        Air,
        InsertPhones,
        Bone,
        SoundField,
        Aided,
        UCL,
        MCL
    }
}
