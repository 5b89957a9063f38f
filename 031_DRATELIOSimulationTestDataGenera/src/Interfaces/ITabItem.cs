/*
 * Tab item contract exposing a read-only header and two sub-headers.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Interfaces
{
    public interface ITabItem
    {
        string Header { get; }

        string SubHeader1 { get; }

        string SubHeader2 { get; }
    }
}
