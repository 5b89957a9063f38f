/*
 * Streams data through the RawData event between Start and Stop, with IsRunning reporting the
 * state and MaxVoltage setting the range.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public interface IRawDataMonitor
    {
        void Start();
        void Stop();
        bool IsRunning { get; }
        MaxVoltage MaxVoltage { get; set; }

        event RawDataDelegate RawData;
    }
}
