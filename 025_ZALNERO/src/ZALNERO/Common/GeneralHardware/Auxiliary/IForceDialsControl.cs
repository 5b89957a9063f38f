/*
 * Sets a force value or sends a DialCommand to one dial, chosen by an index out of DialCount.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IForceDialsControl
    {
        int DialCount { get; }

        void SetForceValue(int index, double value);

        void SendCommand(int index, DialCommand command);
    }
}
