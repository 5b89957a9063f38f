/*
 * Commands for resetting, loading or saving configuration and transferring data.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    public enum CommandEnum
    {
        Reset,
        LoadConfig,
        SaveConfig,
        TransferCurrent,
        TransferAll
    }
}
